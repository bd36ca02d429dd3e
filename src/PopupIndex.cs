/// <summary>
/// Popup identifiers starting at 1; each later member counts up by one.
/// </summary>
public enum PopupIndex
{
	resetDefaultPose = 1,
	deleteSelectedModel,
	changeSelectedModel,
	loadProject,
	newProject,
	exitAppilication,
	saveProject,
	deleteSavedProject,
	deleteSelectedProp
}
