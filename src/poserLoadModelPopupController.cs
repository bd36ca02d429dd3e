/*
 * Shows a model picker popup that either loads a new model (mode 0) or swaps the current one (any
 * other mode). Non-purchasers get a free period extended by rewarded video ads: while its
 * remaining time is above zero, every non-pro entry is open and a countdown label runs; once it
 * reaches zero, entries from index 4 up lock and the label shows a watch-ads prompt. Refresh
 * applies these lock rules to the child buttons and runs on open and whenever an ad click finds
 * time still left.
 */
using UnityEngine;

public class poserLoadModelPopupController : MonoBehaviour
{
	public UILabel labelPopupName;
	public UISprite spriteIcon;

	private int currentMode = 0;

	public UILabel labelPurchase;
	public UILabel labelPurchaseDesc;
	public UILabel labelWatchAds;

	public PoserUIButtonController_ModelSelect[] myChildren;

	private float remainTime
	{
		get{
			return poserMainManager.instance.FreeModeRemainTime_MainPresetAndProps();
		}
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update () {
		if( Input.GetKeyUp(KeyCode.Escape)){
			closePopup();
		}	
	}
	
	public void FixedUpdate()
	{
		if( poserMainManager.instance.IsPurchaseUser() == false ){
			
			if( remainTime > 0 ){
				// Example: 125.7 seconds truncates to 125, giving m = 2, s = 5 and the label
				// 02:05.
				float tempTotalSec = remainTime;
				int m = (int)tempTotalSec / 60;
				int s = (int)tempTotalSec % 60;
				labelWatchAds.text = string.Format("{0:00}:{1:00}",m,s);
			}
			else{
				labelWatchAds.text = poserMainManager.instance.GetXmlString(146);
			}
		}
	}

	public void OnClickWatchAds()
	{
		// An ad starts only after the free time has run out; otherwise the lock state is just
		// redrawn.
		if( remainTime <= 0 ){
			poserMainManager.instance.StartVideoAds(AdRewardType.rewardMovieAds_MainPresetAndProps);
		}
		else{
			Refresh();
		}
	}

	private bool IsLock(int _index)
	{
		if( poserMainManager.instance.IsPurchaseUser() == true ){
			return false;
		}

		if( remainTime > 0 ){
			return false;
		}
		// Indices 0 to 3 stay free even after the time is spent.
		if( _index > (4-1) ){
			return true;
		}
		return false;
	}

	private bool IsProOnly(int _index)
	{
		if( poserMainManager.instance.IsPurchaseUser() == true ){
			return false;
		}
		return myChildren[_index].isProOnly;
	}

	public void Refresh()
	{
		if( poserMainManager.instance.IsPurchaseUser() == true ){
			labelWatchAds.gameObject.SetActive(false);
			labelPurchase.gameObject.SetActive(false);
			labelPurchaseDesc.gameObject.SetActive(false);

			for( int i = 0; i < myChildren.Length; i++ ){
				myChildren[i].SetLock(false);
			}
		}
		else{
			labelWatchAds.gameObject.SetActive(true);
			labelPurchaseDesc.gameObject.SetActive(false);
			labelPurchase.gameObject.SetActive(true);

			for( int i = 0; i < myChildren.Length; i++ ){
				
				// Pro-only entries stay locked for non-purchasers whatever the timer says; the
				// others unlock only when IsLock allows.
				if( IsProOnly(i) ){
					myChildren[i].SetLock(true);
				}
				else if( IsProOnly(i) == false && IsLock(i) == false ){
					myChildren[i].SetLock(false);
				}
				else{
					myChildren[i].SetLock(true);
				}
			}
		}
	}

	public void openPopup(int _mode)
	{
		poserMainManager.instance.ShowUnderMainMenu(false);
		labelPurchase.gameObject.SetActive(false);
		
		currentMode = _mode;
		this.gameObject.SetActive(true);

		if( _mode == 0 ){
			labelPopupName.gameObject.GetComponent<PoserFixedString>().SetText(31);
			spriteIcon.spriteName = "Img_PoserUI_Icon_ImportModel02";
			spriteIcon.MakePixelPerfect();
		}
		else{
			labelPopupName.gameObject.GetComponent<PoserFixedString>().SetText(33);
			spriteIcon.spriteName = "Img_PoserUI_Icon_ModelChange01";
			spriteIcon.MakePixelPerfect();
		}
		
		Refresh();
	}

	public void closePopup()
	{
		poserMainManager.instance.ShowUnderMainMenu(true);
		this.gameObject.SetActive(false);
	}

	public void SelectModel( int _modelIndex )
	{
		int SelectedChildIndex = -1;
		for( int i = 0; i < myChildren.Length; i++ ){//model index -> child index 변환
			if( myChildren[i].myIndex == _modelIndex ){
				SelectedChildIndex = i;
				break;
			}
		}

		// A locked free-tier entry sends the player into the ad flow; a locked pro-only entry does
		// nothing.
		if( myChildren[SelectedChildIndex].isLock == true ){
			if( myChildren[SelectedChildIndex].isProOnly == false ){
				OnClickWatchAds();
			}
			return;
		}

		labelPurchaseDesc.gameObject.SetActive(false);

		if( currentMode == 0 ){
			// When the load limit is reached, a two-second toast is shown and the popup stays
			// open.
			if( poserMainManager.instance.isLimitLoadModel() == true ){
				poserMainManager.instance.toastMessageController.SetText(string.Empty, poserMainManager.instance.GetXmlString(116), 2.0f);
				return;
			}
			
			poserMainManager.instance.OpenSelectStartingPosePopup(_modelIndex);

			this.gameObject.SetActive(false);
		}
		else{
			poserMainManager.instance.ChangeNewModel(_modelIndex);

			this.gameObject.SetActive(false);
			poserMainManager.instance.ShowUnderMainMenu(true);
		}
	}
}
