/*
 * Drives the pose-preset popup, which has three levels: a row of pack categories, a tab for each
 * preset group in the chosen pack, and a grid of pose slots for the chosen tab. Init builds the
 * packs and calls InitTap, which rebuilds the tabs and calls SelectTap, which rebuilds the slots.
 * Choosing a slot applies that preset through the main manager, and closing the popup accepts it.
 * For free users, slots beyond a per-tab limit stay locked unless the ad-reward timer is running,
 * and a label counts that timer down.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;

public class poserModelPresetLoadPopupManager : MonoBehaviour {

	public UIGrid mainGrid;
	public UIScrollView mainScrollView;

	public bool bChangeThisPopup = false;
	/// <summary>
	/// Set after the grid is rebuilt, so LateUpdate repositions once more after the new children
	/// settle.
	/// </summary>
	public bool reserveRefresh = false;
	/// <summary>
	/// Set by Init so that SelectTap rebuilds even when the same tab index is requested.
	/// </summary>
	private bool isRefresh = false;


	public UIGrid tapGrid;
	public UIScrollView tabScrollView;

	public UIGrid categoryGrid;
	public UIScrollView categoryScrollView;


	public UILabel labelPurchase;
	public UILabel labelDesc;

	public UILabel labelTitle;
	public UILabel labelClosePopup;
	public UILabel labelAccept;
	public UILabel labelWatchAds;



	public GameObject objToggleIncludeProps;
	private bool purchaseDLC = false;

	private int curSelectCategory = -1;
	private int curSelectedTap = -1;
	private int curSelectedIndex = -1;
	private List<PoserUIHandElementConroller> myPoseList = new List<PoserUIHandElementConroller>();
	private List<PoserTapElementController> myTapList = new List<PoserTapElementController>();
	public List<PoserPosePackUI> myCategoryList = new List<PoserPosePackUI>();
	


	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Seconds left on the ad reward. Any value above zero unlocks locked slots.
	/// </summary>
	float remainTime{
		get{
			return poserMainManager.instance.FreeModeRemainTime_MainPresetAndProps();
		}
	}

	// Update is called once per frame
	void Update () {

		if (Input.GetKeyUp (KeyCode.Escape)) {
			onClickClose ();		
		}
	}

	public void OnClickWatchAds(){

		if (remainTime > 0) {
			RefreshThisCategory ();
			
		} else {
			// With no reward time left, a rewarded video is started for this feature.
			poserMainManager.instance.StartVideoAds (AdRewardType.rewardMovieAds_MainPresetAndProps);
		}

	}

	void FixedUpdate(){
		// For purchase users the label is never updated here.
		if (!poserMainManager.instance.IsPurchaseUser ()) {
			float thisRemainTime = remainTime;
			
			if (thisRemainTime > 0) {
				// Example: 125.7 seconds truncates to 125, which shows as 02:05.
				int min = (int)thisRemainTime / 60;
				int sec = (int)thisRemainTime % 60;
				
				labelWatchAds.text = string.Format ("{0:00}:{1:00}", min, sec);
				
			} else {
				labelWatchAds.text = poserMainManager.instance.GetXmlString (146);
				
			}
		}
	
	}

	void LateUpdate(){
		if (reserveRefresh) {
			mainGrid.Reposition();
			mainScrollView.ResetPosition ();
			reserveRefresh = false;
		}
	}



	/// <summary>
	/// For free users with no reward time: tab 0 opens indices 0–7, tab 1 opens indices 0–3, and
	/// every other tab is fully locked. For example, index 8 on tab 0 is locked.
	/// </summary>
	private bool IsLock(int _tab, int _index){
		if(poserMainManager.instance.IsPurchaseUser()){
			return false;
		}
		if (remainTime > 0) {
			return false;
		}

		if(_tab == 0){
			if(_index > 7){
				return true;
			}
		}else if(_tab == 1){
			if(_index > 3){
				return true;
			}
		}else{
			return true;
		}

		return false;
	}

	/// <summary>
	/// For free users, index 12 and above is pro-only, whatever the tab and whatever the reward
	/// time.
	/// </summary>
	private bool IsProOnly(int _tab, int _index){
		if(poserMainManager.instance.IsPurchaseUser()){
			return false;
		}
		if(_index >= 12){
			return true;
		}
		
		return false;
	}
	
	private void RefreshSlot(int _tab){

		for(int i = 0; i < myPoseList.Count; i++){
			bool isLock = IsLock(_tab, i);
			bool isProOnly = IsProOnly(_tab, i);
			myPoseList[i].Refresh(isLock, isProOnly);
		}
	}

	public void SelectTap(int _tapIndex){

		// Selecting the same tab again only refreshes lock states, unless Init has set isRefresh.
		if (!isRefresh) {
			if (curSelectedTap == _tapIndex) {
				RefreshSlot (_tapIndex);
				return;
			}
		}

		isRefresh = false;

		curSelectedTap = _tapIndex;
		
		
		for(int i = 0; i < myPoseList.Count; i++){
			// Unity destroys these later in the frame. reserveRefresh makes LateUpdate repeat the
			// layout after they are gone.
			Object.DestroyObject(myPoseList[i].gameObject);
		}

		myPoseList.Clear ();
		GameObject prefabMainModel = Resources.Load("PrefabUI_ModelPoseSlot") as GameObject;

		// _tapIndex indexes BodyPresetCategory directly. It is the group's position in that array,
		// not its position among the tabs.
		int totalChildCount = poserMainManager.instance.BodyPresetCategory[_tapIndex].GetComponent<poserBodyPresetGorupController>().myChildrenPose.Count;

		string tempIconName = poserMainManager.instance.BodyPresetCategory [_tapIndex].GetComponent<poserBodyPresetGorupController>().iconName;

		bool isAttachedProps = poserMainManager.instance.BodyPresetCategory [_tapIndex].GetComponent<poserBodyPresetGorupController>().isAttachedProps;

		if (objToggleIncludeProps != null) {
			if(isAttachedProps){
				objToggleIncludeProps.SetActive(true);
			}else{
				objToggleIncludeProps.SetActive(false);
			}
		}

		for (int i = 0; i < totalChildCount; i++) {
			GameObject tempObj = NGUITools.AddChild(mainGrid.gameObject, prefabMainModel);

			bool isLock = IsLock(_tapIndex, i);
			bool isProOnly = IsProOnly(_tapIndex, i);
		
			// Each slot gets its position in the group, which SelectItem compares with myIndex.
			tempObj.GetComponent<PoserUIHandElementConroller>().InitModelPose(this.gameObject, _tapIndex, i, isLock, tempIconName, isProOnly);
			myPoseList.Add(tempObj.GetComponent<PoserUIHandElementConroller>());
		}




		for (int i = 0; i < myTapList.Count; i++) {
			if(myTapList[i].myIndex == _tapIndex){
				myTapList[i].SetSelect(true);
			}else{
				myTapList[i].SetSelect(false);
			}
		}

		mainGrid.Reposition ();
		mainScrollView.ResetPosition ();


		curSelectedIndex = -1;

		// -1 matches no slot, so this only clears every selection and applies no preset.
		SelectItem (-1);

		reserveRefresh = true;
	}

	public void OnClickCategory(int _selectCategory){
		InitTap (_selectCategory);
		
	}

	private void InitTap(int _selectCategory, int _selectedTap = 0){
		
		// Init sets curSelectCategory to -1 first, so its call always rebuilds unless -1 itself is
		// passed.
		if (curSelectCategory == _selectCategory) {
			
			return;
		}
		curSelectCategory = _selectCategory;

		for (int i = 0; i < myCategoryList.Count; i++) {
			if(myCategoryList[i]._index == _selectCategory){
				myCategoryList[i].SetSelected(true);
			}else{
				myCategoryList[i].SetSelected(false);
			}
		}

		for (int i = 0; i < myTapList.Count; i++) {
			// Tabs are destroyed immediately, before the new ones are added to the same grid.
			Object.DestroyImmediate(myTapList[i].gameObject);
		}
		myTapList.Clear ();

		int myAdditionalDLCPresetCount = poserMainManager.instance.BodyPresetCategory.Length;
		GameObject prefabPoseTapSlot = Resources.Load("PoseTabElement") as GameObject;
		
		for (int i = 0; i < myAdditionalDLCPresetCount; i++) {

			// Only groups whose category equals the chosen pack get a tab. Each tab keeps the
			// group's index i in BodyPresetCategory.
			if(poserMainManager.instance.BodyPresetCategory [i].GetComponent<poserBodyPresetGorupController>().category == _selectCategory){

				GameObject tempElementTabObj = NGUITools.AddChild(tapGrid.gameObject, prefabPoseTapSlot);
				int sIndex = poserMainManager.instance.BodyPresetCategory [i].GetComponent<poserBodyPresetGorupController>().categoryStringIndex;

				tempElementTabObj.GetComponent<PoserTapElementController>().Init(this.gameObject, poserMainManager.instance.GetXmlString(sIndex), i, false);
				
				
				myTapList.Add(tempElementTabObj.GetComponent<PoserTapElementController>());
			}
		}

		tapGrid.Reposition ();

		// The first matching group overrides _selectedTap. _selectedTap is used only when no group
		// matches.
		if (myTapList.Count > 0) {
			_selectedTap = myTapList [0].myIndex;
		}

		SelectTap (_selectedTap);

		tabScrollView.ResetPosition ();
		mainScrollView.ResetPosition ();

	}

	public void Init(int _selectCategory, int _selectedTap = 0){

		isRefresh = true;
		curSelectCategory = -1;
		for (int i = 0; i < myCategoryList.Count; i++) {
			myCategoryList[i].RemoveSelf();
		}
		myCategoryList.Clear ();

		GameObject CategoryPack = Resources.Load ("PrefabUI_PosePack") as GameObject;
		// Eight packs, each with a string index matched by its position i.
		int[] CategoryPackStringIndex = new int[8]{288, 289,290, 291, 292, 293, 209, 280};
		
		for(int i = 0; i < 8; i++){

			// Positions 6 and 7 are shown only to purchase users who own DLC i-5, that is DLC 1 or
			// 2. Each pack is set up with i+1, so positions 0–7 pass 1–8.
			if(i >= 6){ // DLC item
				if(poserMainManager.instance.IsPurchaseUser() && poserMainManager.instance.IsPurchaseDLC(i-5)){

					GameObject tempCategoryPackObj = NGUITools.AddChild(categoryGrid.gameObject, CategoryPack);
					
					tempCategoryPackObj.GetComponent<PoserPosePackUI>().Setting(this.gameObject, i+1, 1, CategoryPackStringIndex[i]);
					
					myCategoryList.Add(tempCategoryPackObj.GetComponent<PoserPosePackUI>());
				}
			}else{

				GameObject tempCategoryPackObj = NGUITools.AddChild(categoryGrid.gameObject, CategoryPack);

				tempCategoryPackObj.GetComponent<PoserPosePackUI>().Setting(this.gameObject, i+1, 1, CategoryPackStringIndex[i]);

				myCategoryList.Add(tempCategoryPackObj.GetComponent<PoserPosePackUI>());
			}

		}

		InitTap (_selectCategory, _selectedTap);

		
		if(poserMainManager.instance.IsPurchaseUser()){
			labelPurchase.gameObject.SetActive(false);
			labelDesc.gameObject.SetActive(false);
			labelWatchAds.gameObject.SetActive(false);
		}else{
			labelPurchase.gameObject.SetActive(true);
			labelDesc.gameObject.SetActive(false);
			labelWatchAds.gameObject.SetActive(true);
		}

		curSelectedIndex = -1;
		SelectItem (-1);
	}

	public void OpenPopup(){
		
		poserMainManager.instance.ShowUnderMainMenu(false);
		
		this.gameObject.SetActive (true);
		bChangeThisPopup = false;


		if (myPoseList.Count == 0) {
			// The lists are built only on the first open, starting from pack 1. Later opens keep
			// the last selection.
			Init (1);
		}

		purchaseDLC = false;
		
		curSelectedIndex = -1;

		RefreshText ();

	}

	public void RefreshText(){
		for (int i = 0; i < myTapList.Count; i++) {
			int strIndex = poserMainManager.instance.BodyPresetCategory[myTapList[i].myIndex].GetComponent<poserBodyPresetGorupController>().categoryStringIndex;
			myTapList[i].RefreshThis(poserMainManager.instance.GetXmlString (strIndex));
		}
	}

	public void RefreshList(){
		// A bought or revoked pack changes the pack list; a list not built yet is built on the first open.
		if (myPoseList.Count > 0) {
			Init (1);
		}
	}

	public void RefreshThisCategory(){
		RefreshSlot (curSelectedTap);
	}


	public void SelectItem(int _index){

		curSelectedIndex = _index;
		
		for (int i = 0; i < myPoseList.Count; i++) {
			if(myPoseList[i].myIndex == _index){
				myPoseList[i].SetSelect(true);

				if(poserMainManager.instance.IsPurchaseUser()){ // 프로버전
					// Props come with the preset only when the toggle is visible, meaning the
					// group has props, and is on.
					if(objToggleIncludeProps.activeSelf && isAttachedProps){
						poserMainManager.instance.SetModelPreset(curSelectedTap, curSelectedIndex, true);
					}else{
						poserMainManager.instance.SetModelPreset(curSelectedTap, curSelectedIndex, false);
					}
					bChangeThisPopup = true;
				}else{ // 프로버전이 아닐때

					labelPurchase.gameObject.SetActive(true);

					// Free users apply only slots that are neither locked nor pro-only. A slot
					// that is locked but not pro-only calls OnClickWatchAds instead, which either
					// refreshes the slots or starts an ad.
					if(!myPoseList[i].isLock && !myPoseList[i].isProOnly){
						
						if(objToggleIncludeProps.activeSelf && isAttachedProps){
							poserMainManager.instance.SetModelPreset(curSelectedTap, curSelectedIndex, true);
						}else{
							poserMainManager.instance.SetModelPreset(curSelectedTap, curSelectedIndex, false);
						}

						bChangeThisPopup = true;
					}
					if(myPoseList[i].isLock && !myPoseList[i].isProOnly){
						OnClickWatchAds();
					}
				}
				
				
			}else{
				myPoseList[i].SetSelect(false);
			}
		}
		

	}

	/// <summary>
	/// Mirrors the props toggle and is read by SelectItem. It stays true until the toggle is
	/// clicked.
	/// </summary>
	private bool isAttachedProps = true;

	



	

	public void onClickClose(){
		poserMainManager.instance.ShowUnderMainMenu(true);
		// Presets are applied when a slot is chosen, so closing accepts only if a slot was applied
		// since OpenPopup.
		if (bChangeThisPopup) {
			poserMainManager.instance.AcceptModelPreset();
		}
		this.gameObject.SetActive(false);
	}

	public void onClickAccept(){
		if (curSelectedIndex < 0) {
			return;
		}
		// Applies without props, whatever the toggle state.
		poserMainManager.instance.SetModelPreset(curSelectedTap, curSelectedIndex, false);
	}

	public void onClickTap(int _tapIndex){
		SelectTap (_tapIndex);
	}


	public void onClickAttachedProp(){
		// The toggle flips first, then its new state is copied into isAttachedProps.
		objToggleIncludeProps.GetComponent<poserToggleButtonController>().SetToggle();
		isAttachedProps = objToggleIncludeProps.GetComponent<poserToggleButtonController>().isOn;
	}


}
