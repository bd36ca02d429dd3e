/*
 * Runs the shoe-prop picker popup. OpenPopup hides the under-menu, shows the popup, builds eleven
 * slots from the PrefabUI_HandPoseSlot resource the first time, refreshes their lock state and
 * highlights the model's current shoe. Slots are locked or pro-only depending on purchase status
 * and the free time left from watched ads, which FixedUpdate shows as an mm:ss countdown; picking
 * a locked slot starts a shoe-prop video ad. Closing, by button or Escape, restores the menu and
 * tells the main manager to accept the shoe change.
 */
using System.Collections.Generic;
using UnityEngine;

public class poserShoePropPopupManager : MonoBehaviour
{

	public int curSelectedTap							= -1;
	public int curSelectedIndex							= -1;
	public UIGrid					GridController;
	public UILabel					labelPurchase;
	public UILabel					labelDesc;
	public UILabel					labelTitle;
	public UILabel					labelClosePopup;
	public UILabel					labelAccept;
	public UIScrollView				scrollMain;
	public List<PoserUIHandElementConroller>	myPropList = new List<PoserUIHandElementConroller>();
	public bool						bChangeThisPopup									= false;
	/// <summary>
	/// A true value makes the next LateUpdate reposition the grid and reset scrolling once, then
	/// clears the flag.
	/// </summary>
	public bool						reserveRefresh;
	private bool					isRefresh							= false;
	public poserModelController	targetModel;
	private int						curSelectedModelID;
	public UILabel					labelWatchAds;
	/// <summary>
	/// Queried from the main manager on every read; FixedUpdate copies it once so that minutes and
	/// seconds come from the same value.
	/// </summary>
	private float remainTime {
		get { return poserMainManager.instance.FreeModeRemainTime_ShoeProp(); }
	}
	// Use this for initialization
	void Start () {

	}

	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			onClickClose();
		}
	}

	void FixedUpdate()
	{
		if (!poserMainManager.instance.IsPurchaseUser())
		{
			if (remainTime > 0)
			{
				float _remainTimes = remainTime;
				// The cast happens before the division: 125.7 seconds becomes 125, giving 2
				// minutes and 5 seconds, shown as 02:05.
				int min = (int)_remainTimes / 60;
				int sec = (int)_remainTimes % 60;
				labelWatchAds.text = string.Format("{0:00}:{1:00}", min, sec);
			}
			else
			{
				// With no free time left, the label shows the text GetXmlString returns for this
				// ID instead of a countdown.
				labelWatchAds.text = poserMainManager.instance.GetXmlString(146);
			}
		}
	}

	public void OnClickVideoAds()
    {
		// An ad is offered only when no free time remains; otherwise the slots are just refreshed,
		// because IsLock already treats them as open.
		if (remainTime <= 0)
		{
			poserMainManager.instance.StartVideoAds(AdRewardType.rewardMovieAds_ShoeProps);
		}
		else
		{
			RefreshThisCategory();
		}
	}

	void LateUpdate()
	{
		if (reserveRefresh)
		{
			GridController.Reposition();
			scrollMain.ResetPosition();
			reserveRefresh = false;
		}
	}

	/// <summary>
	/// Locks only for non-purchasers with no free time left, and then only indexes above 1, so
	/// slots 0 and 1 always stay open.
	/// </summary>
	private bool IsLock(int _index)
	{
		if (poserMainManager.instance.IsPurchaseUser())
			return false;

		if (remainTime > 0)
			return false;

		if (_index > 1)
			return true;

		return false;
    }

	/// <summary>
	/// For non-purchasers, indexes 9 and 10 of the eleven slots are pro-only whatever the ad time.
	/// </summary>
	private bool IsProOnly(int _index)
	{
		if (poserMainManager.instance.IsPurchaseUser())
			return false;

		if (_index > 8)
			return true;

		return false;
	}

	/// <summary>
	/// Recomputes lock and pro-only flags by list position and pushes them into every slot.
	/// </summary>
	void RefreshSlot()
	{
		int _CountRefresh = myPropList.Count;
		for (int i = 0; i < _CountRefresh; i++)
		{
			bool _isLock = IsLock(i);
			bool _isProOnly = IsProOnly(i);
			myPropList[i].Refresh(_isLock, _isProOnly);
		}
	}

	/// <summary>
	/// Shows the purchase label only to non-purchasers, and keeps the ads label hidden here, unlike
	/// OpenPopup.
	/// </summary>
	public void Init(int _selectID = 0)
	{
		if (poserMainManager.instance.IsPurchaseUser())
		{
			labelPurchase.gameObject.SetActive(false);
			labelWatchAds.gameObject.SetActive(false);
		}
		else
		{
			labelPurchase.gameObject.SetActive(true);
			labelWatchAds.gameObject.SetActive(false);
		}
	}

	public void OpenPopup(poserModelController _targetModel)
	{
		isRefresh = true;
		poserMainManager.instance.ShowUnderMainMenu(false);
		targetModel = _targetModel;
		gameObject.SetActive(true);
		bChangeThisPopup = false;

		// Slots are built only while the list is empty, so later openings reuse them.
		if (myPropList.Count == 0)
		{
			// With no purchase and no free time, slots 0-1 are open, 2-8 are locked behind an ad,
			// and 9-10 are both locked and pro-only.
			int _slotCount = 8 + 3;
			string _propAtlasName = string.Empty;
			_propAtlasName = "Img_PoserUI_Icon_Prop_shoe";

            GameObject defObject = Resources.Load("PrefabUI_HandPoseSlot") as GameObject;
			for (int i = 0; i < _slotCount; i++)
			{
				GameObject _newProp = NGUITools.AddChild(this.GridController.gameObject, defObject);
				bool _isLock = IsLock(i);
				bool _isProOnly = IsProOnly(i);
            	_newProp.GetComponent<PoserUIHandElementConroller>().InitPropElement(gameObject, 0, i, _isLock, _propAtlasName, _isProOnly);
            	_newProp.GetComponent<PoserUIHandElementConroller>().myType = 6;
            	myPropList.Add(_newProp.GetComponent<PoserUIHandElementConroller>());
			}
		}
		// Reused slots take the current purchase and free-time state.
		RefreshSlot();

		scrollMain.ResetPosition();

		// Highlights the model's current shoe without applying it, unlike SelectItem.
		curSelectedIndex = _targetModel.myShoeIndex;
		SelectItemOnly(curSelectedIndex);

		if (poserMainManager.instance.IsPurchaseUser())
		{
			labelPurchase.gameObject.SetActive(false);
			labelWatchAds.gameObject.SetActive(false);
		}
		else
		{
			labelPurchase.gameObject.SetActive(true);
			labelWatchAds.gameObject.SetActive(true);
		}
	}

	public void RefreshList()
	{
		// Without a target model, only the labels are reset and the slots are left as they are.
		if (targetModel == null)
		{
			Init();
			return;
		}

		RefreshSlot();
	}

	public void RefreshThisCategory()
	{
		RefreshSlot();
    }

	/// <summary>
	/// Matches slots by myIndex, not by list position, so an index no slot has, such as -1, clears
	/// every highlight.
	/// </summary>
	public void SelectItemOnly(int _index)
	{
		curSelectedIndex = _index;
		int _CountItemList = myPropList.Count;
		for (int i = 0; i < _CountItemList; i++)
		{
			if (myPropList[i].myIndex == _index)
			{
				myPropList[i].SetSelect(true);
			}
			else
			{
				myPropList[i].SetSelect(false);
			}
		}
	}

	/// <summary>
	/// Open slots are highlighted and applied at once, locked ones start an ad, and pro-only ones
	/// change nothing; every other slot is deselected even when the clicked one is not applied.
	/// </summary>
	public void SelectItem(int _index)
	{
		curSelectedIndex = _index;
		int _CountItemList = myPropList.Count;
		for (int i = 0; i < _CountItemList; i++)
		{
			if (myPropList[i].myIndex == _index)
			{
				if (!myPropList[i].isLock && !myPropList[i].isProOnly)
				{
					myPropList[i].SetSelect(true);
					poserMainManager.instance.SetChangeShoe(_index);
				}
				else if (myPropList[i].isLock && !myPropList[i].isProOnly)
				{
					OnClickVideoAds();
				}
			}
			else
			{
				myPropList[i].SetSelect(false);
			}
		}
	}

	/// <summary>
	/// Escape in Update also leads here; the manager is told to accept the shoe change after the
	/// popup is hidden.
	/// </summary>
	public void onClickClose()
	{
		poserMainManager.instance.ShowUnderMainMenu(true);

		gameObject.SetActive(false);
		poserMainManager.instance.SetChangeShoeAccept();
	}
	public void onClickAccept()
	{
		if (curSelectedIndex < 0)
			return;
	}
}
