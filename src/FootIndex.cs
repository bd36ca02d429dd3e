/// <summary>
/// Positions of the left (3) and right (7) foot in ShoeController's joint list.
/// </summary>
public enum FootIndex
{
	LeftFoot = 3,
	RightFoot = 7
}
