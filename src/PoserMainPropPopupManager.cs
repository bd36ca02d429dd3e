/*
 * Runs a prop-picker popup with four tabs of prop slots built from prefabs. Each slot is flagged
 * as locked or paid-only from the purchase status and the free-mode time left in poserMainManager.
 * OpenPopup or Init builds the tab buttons and calls SelectTap, which destroys and re-creates the
 * slots for the chosen tab. Choosing the same tab again only re-flags the existing slots through
 * RefreshSlot, unless isRefresh forces a rebuild. SelectItem tracks curSelectedIndex and swaps the
 * accept and purchase labels, and onClickAccept hands the tab and index to the manager. Per-frame
 * hooks handle Escape, the countdown label and a deferred grid reposition.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoserMainPropPopupManager : MonoBehaviour
{
    public UIGrid GridController;
    public UILabel labelPurchase;
    public UILabel labelDesc;
    public UILabel labelTitle;
    public UILabel labelClosePopup;
    public UILabel labelAccept;


    public UIScrollView scrollMain;

	/// <summary>
	/// Read afresh from the manager on every access, so two reads in one method can differ as time
	/// passes. A positive value means free mode is active and locks are lifted.
	/// </summary>
	private float remainTime{ 
		get 
		{ 
			return poserMainManager.instance.FreeModeRemainTime_MainPresetAndProps (); 
		}
	}


    //-------Tap--------
    public UIGrid TapGrid;
    public UIScrollView scrollTap;



    //--------Var-------
    public bool bChangeThisPopup;
    /// <summary>
    /// Set at the end of SelectTap and consumed once in LateUpdate, so the grid is repositioned a
    /// second time later in the same frame.
    /// </summary>
    public bool reserveRefresh;
    /// <summary>
    /// -1 means no tab yet, so the first SelectTap call never matches it and always builds slots.
    /// </summary>
    public int curSelectedTap = -1;
    /// <summary>
    /// -1 means nothing is selected. onClickAccept does nothing while this is negative.
    /// </summary>
    public int curSelectedIndex = -1;


	public UILabel labelWatchAds;

    /// <summary>
    /// Slot controllers of the current tab in creation order. List position i is the 0-based index
    /// that IsLock and IsProOnly receive in RefreshSlot.
    /// </summary>
    public List<PoserUIHandElementConroller> myPropList = new List<PoserUIHandElementConroller>();
    public List<PoserTapElementController> myTapList = new List<PoserTapElementController>();
	/// <summary>
	/// When true, the next SelectTap rebuilds the slots even if the tab is unchanged. SelectTap
	/// clears it.
	/// </summary>
	public bool isRefresh = false;

    void Start()
    {

    }

    void Update()
    {
        // Escape closes the popup just as the close button does.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            onClickClose();
        }
    }

    void FixedUpdate()
	{
		// Purchasers skip the countdown; Init hides labelWatchAds for them.
		if (!poserMainManager.instance.IsPurchaseUser ()) {
			float rTime = remainTime;
			if (rTime > 0) {
				// The cast applies to rTime before the division, so both parts use whole seconds.
				// For example, 125.7 becomes 125, giving 2 minutes and 5 seconds, shown as
				// "02:05".
				int minutes = (int)rTime / 60;
				int seconds = (int)rTime % 60;
				labelWatchAds.text = string.Format("{0:00}:{1:00}", minutes, seconds);
			} else {
				// Once free time has run out, a localized string replaces the countdown.
				labelWatchAds.text = poserMainManager.instance.GetXmlString (146);
			}
		}


	}

	public void OnClickVideoAds()
	{
		// With no free time left, a rewarded video is requested for the main preset and props
		// reward type.
		if (remainTime <= 0) {
			poserMainManager.instance.StartVideoAds (AdRewardType.rewardMovieAds_MainPresetAndProps);
		} else {
			// While free time remains, the whole list is rebuilt through Init so the slots show as
			// unlocked.
			RefreshList ();
		}
	}

    void LateUpdate()
    {
        if (reserveRefresh)
        {
            // Repeats the reposition that SelectTap already did immediately, then clears the flag
            // so it runs once per request.
            GridController.Reposition();
            reserveRefresh = false;
        }
    }





	/// <summary>
	/// These ranges are used only by RefreshSlot and are the ones SelectTap uses when it builds
	/// slots: tab 0 from index 2, tab 1 every slot, tabs 2 and 3 from index 1.
	/// </summary>
	private bool IsLock(int _tab, int _index)
	{
		// Purchasers never see a locked slot on any tab.
		if (poserMainManager.instance.IsPurchaseUser ()) {
			return false;
		}

		if (_tab == 0) {
			if (_index > 1) {
					return true;
			}
		} else if (_tab == 1) {
			return true;
		} else if (_tab == 2 || _tab == 3) {
			if (_index > 0) {
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Paid-only status for refreshes: tab 0 from index 8 and tab 1 from index 3, as SelectTap
	/// builds them. Other tabs are never paid-only.
	/// </summary>
	private bool IsProOnly(int _tab, int _index)
	{
		if (poserMainManager.instance.IsPurchaseUser ()) {
			return false;
		}

		// Example for a non-purchaser: tab 0 index 8 gives true, tab 1 index 2 gives false, and
		// tab 3 at any index gives false.
		if (_tab == 0) {
			if (_index >= 8) {
				return true;
			}
		} else if (_tab == 1) {
			if (_index >= 3) {
				return true;
			}
		} else {
			return false;
		}
		return false;
	}



    /// <summary>
    /// Re-flags the slots already built for the tab in place without recreating them. Slot i
    /// receives the IsLock and IsProOnly results for index i.
    /// </summary>
    private void RefreshSlot(int _tab)
    {
        for (int i = 0; i < myPropList.Count; i++)
        {
			bool isLock = IsLock (_tab, i);
			bool proOnly = IsProOnly (_tab, i);

			// Free time lifts the lock but never the paid-only flag. For example, tab 0 index 9
			// with 30 seconds left becomes unlocked but stays paid-only.
			if (remainTime > 0) {
				isLock = false;
			}
			myPropList [i].Refresh(isLock, proOnly);
        }

    }

    //---CatergorySelect
    public void SelectTap(int _tapIndex, int _defaultSelect = 0, int _modelType = 0)
    {
		// Same tab and no forced rebuild: only the flags are refreshed, and the existing slots and
		// selection are kept.
		if ( !isRefresh && _tapIndex == curSelectedTap)
        {
            RefreshSlot(_tapIndex);
            return;
        }
		isRefresh = false;
		curSelectedTap = _tapIndex;

        // A single slot prefab serves every tab; only the count, prefix and flags differ.
        GameObject originGridItem = Resources.Load("PrefabUI_PropsSlot") as GameObject;

        //------Reset
        //remove Children

        for (int i = 0; i < myPropList.Count; ++i)
        {
            // Old slots are destroyed before the new ones are added, so myPropList only ever holds
            // the current tab.
            GameObject.DestroyObject(myPropList[i].gameObject);
        }
        myPropList.Clear();

        //Set Slot

        int propCount = 3;
        string strPrefix = string.Empty;

        //figure
        if (_tapIndex == 0)
        {
			// For a non-purchaser, indices 0 and 1 are free, 2 to 7 are locked, and 8 to 11 are
			// locked and paid-only.
			propCount = 12;
            strPrefix = "Prop_figure_";


            for (int i = 0; i < propCount; ++i)
            {
                GameObject item = NGUITools.AddChild(GridController.gameObject, originGridItem);

				bool isLock = false;
				bool isProOnly = false;

				if (!poserMainManager.instance.IsPurchaseUser()) {

					if (i>1) {
						isLock = true;
					}

					if (i>=8) {
						isProOnly = true;
					}


					if (remainTime > 0)
					{
						isLock = false;
					}
				}
                // Each slot gets its 1-based number (i + 1) with the prefix, while the lock and
                // paid-only rules use the 0-based i.
                item.GetComponent<PoserUIHandElementConroller>().InitMainProps(this.gameObject, _tapIndex, i + 1, isLock, strPrefix, isProOnly);
                myPropList.Add(item.GetComponent<PoserUIHandElementConroller>());

            }

        }
        else if (_tapIndex == 1)
        {
			// For a non-purchaser, every slot starts locked and indices 3 to 6 are also paid-only.
			propCount = 7;
            strPrefix = "Prop_Normal_";

            for (int i = 0; i < propCount; ++i)
            {
                GameObject item = NGUITools.AddChild(GridController.gameObject, originGridItem);
				bool isLock = false;
				bool isProOnly = false;
				if (!poserMainManager.instance.IsPurchaseUser ()) {
					isLock = true;

					if (i>2) {
						isProOnly = true;
					}

					if (remainTime > 0) {
						isLock = false;
					}
				}
				item.GetComponent<PoserUIHandElementConroller> ().InitMainProps (this.gameObject, _tapIndex, i + 1, isLock, strPrefix, isProOnly);
				myPropList.Add (item.GetComponent<PoserUIHandElementConroller> ());
            }
        }


        else if (_tapIndex == 2)
        {
			// Four slots; only index 0 is free for a non-purchaser, and none are paid-only.
			propCount = 4;
            strPrefix = "Prop_Education_";

            for (int i = 0; i < propCount; ++i)
            {
                GameObject item = NGUITools.AddChild(GridController.gameObject, originGridItem);
				bool isLock = false;
				bool isProOnly = false;
				if (!poserMainManager.instance.IsPurchaseUser ()) {
					if (i>0) {
						isLock = true;	
					}

					if (remainTime > 0) {
						isLock = false;
					}
				}
				item.GetComponent<PoserUIHandElementConroller> ().InitMainProps (this.gameObject, _tapIndex, i + 1, isLock, strPrefix, isProOnly);
				myPropList.Add (item.GetComponent<PoserUIHandElementConroller> ());
            }
        }


        else if (_tapIndex == 3)
        {
			// Eight slots with the same rule as the previous tab: only index 0 is free, and none
			// are paid-only.
			propCount = 8;
            strPrefix = "Prop_Hands_";

            for (int i = 0; i < propCount; ++i)
            {
                GameObject item = NGUITools.AddChild(GridController.gameObject, originGridItem);
				bool isLock = false;
				bool isProOnly = false;
				if (!poserMainManager.instance.IsPurchaseUser ()) {
					if (i>0) {
						isLock = true;	
					}

					if (remainTime > 0) {
						isLock = false;
					}
				}
				item.GetComponent<PoserUIHandElementConroller> ().InitMainProps (this.gameObject, _tapIndex, i + 1, isLock, strPrefix, isProOnly);
				myPropList.Add (item.GetComponent<PoserUIHandElementConroller> ());
            }
        }


        // Highlights only the tab button whose myIndex equals the requested tab. An index outside
        // 0 to 3 builds no slots, leaves myPropList empty and highlights no tab.
        for (int i = 0; i < myTapList.Count; ++i)
        {
            if (myTapList[i].myIndex == _tapIndex)
            {
                myTapList[i].SetSelect(true);
            }
            else
            {
                myTapList[i].SetSelect(false);
            }
        }

        GridController.Reposition();

        // The default selection is highlighted through SelectItemOnly, which does not touch the
        // labels. The accept label is hidden below until the user picks a slot through SelectItem.
        curSelectedIndex = _defaultSelect;

        SelectItemOnly(curSelectedIndex);

        labelAccept.gameObject.SetActive(false);

        reserveRefresh = true;
    }



    //---Passive
    public void Init(int _selectedTap = 0, int _selectID = 0, int _selectModelType = 0)
    {
        // The slots are emptied below, so SelectTap must rebuild them even for the same tab.
        isRefresh = true;

        //remove Children
        for (int i = 0; i < myPropList.Count; ++i)
        {
            // Init also destroys the tab buttons, unlike SelectTap, because it re-creates all four
            // tabs.
            GameObject.DestroyObject(myPropList[i].gameObject);
        }
        myPropList.Clear();

        //remove Children
        for (int i = 0; i < myTapList.Count; ++i)
        {
            GameObject.DestroyObject(myTapList[i].gameObject);
        }
        myTapList.Clear();

        //TapList

        int tapCount = 4;
        GameObject tabOriginItem = Resources.Load("PoseTabElement") as GameObject;
        for (int i = 0; i < tapCount; ++i)
        {
            GameObject _gameObject = NGUITools.AddChild(TapGrid.gameObject, tabOriginItem);
        
            // Tabs 0 and 1 take consecutive string ids, 167 and 168. Tabs 2 and 3 share string
            // 264.
            if(i < 2)
            {
                _gameObject.GetComponent<PoserTapElementController>().Init(this.gameObject, poserMainManager.instance.GetXmlString(167+i), i, false, 2);
                
            }
			else
			{
				_gameObject.GetComponent<PoserTapElementController>().Init(this.gameObject, poserMainManager.instance.GetXmlString(264), i, false, 2);
			}

            myTapList.Add(_gameObject.GetComponent<PoserTapElementController>());
        }

        TapGrid.Reposition();


        // Called after the tab buttons exist, so SelectTap's highlight loop can find them.
        SelectTap(_selectedTap, _selectID, _selectModelType);



		// The purchase and watch-ads labels are shown only to non-purchasers.
		if (poserMainManager.instance.IsPurchaseUser ()) {
			labelPurchase.gameObject.SetActive (false);
			labelWatchAds.gameObject.SetActive(false);

		} else {
			labelPurchase.gameObject.SetActive (true);
			labelWatchAds.gameObject.SetActive(true);

		}

    }



    #region LOGIC

    //----Passive
    public void OpenPopup()
    {
		// Forces SelectTap to rebuild tab 0 even when tab 0 is already selected.
		isRefresh = true;

        // Hides the menu underneath while the popup is visible; onClickClose shows it again.
        poserMainManager.instance.ShowUnderMainMenu(false);
        this.gameObject.SetActive(true);
        bChangeThisPopup = false;


        // The first opening builds the tabs through Init. Later openings keep the tab buttons and
        // only rebuild the slots.
        if (myTapList.Count == 0)
        {
            Init(0, 0, 0);
        }
        else
        {
            SelectTap(0, 0, 0);
        }

        // Clears the default selection set by SelectTap, so no slot is chosen and accept stays
        // inert until the user picks one.
        curSelectedIndex = -1;
        labelAccept.gameObject.SetActive(false);

        // Reloads the tab captions so they follow any language change made since the tabs were
        // built.
        RefreshText();
        SelectItemOnly(curSelectedIndex);
    }



    public void RefreshText()
    {
        for (int i = 0; i < myTapList.Count; ++i)
        {
            if (i < 2)
            {
                myTapList[i].RefreshThis(poserMainManager.instance.GetXmlString(167 + i));
            }
			else if (i == 2) 
			{
				myTapList[i].RefreshThis(poserMainManager.instance.GetXmlString(264));
			}
            else
            {
                myTapList[i].RefreshThis(poserMainManager.instance.GetXmlString(168));
            }
        }
    }


    //---refreshList
    public void RefreshList()
    {
        // Full rebuild of tabs and slots on the current tab. Because Init's selection default is
        // 0, curSelectedIndex ends up as 0.
        Init(curSelectedTap);
    }
    public void RefreshThisCategory()
    {
        // Lighter than RefreshList: only the lock and paid-only flags of the existing slots are
        // updated.
        RefreshSlot(curSelectedTap);
    }

    public void SelectItemOnly(int _index)
    {
        // Highlights the slot whose myIndex matches, without changing labels or starting ads.
        curSelectedIndex = _index;

        for (int i = 0; i < myPropList.Count; ++i)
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

    public void SelectItem(int _index)
    {
        // Like SelectItemOnly, but it also updates the accept and purchase labels and may start a
        // video ad.
        curSelectedIndex = _index;

        for (int i = 0; i < myPropList.Count; ++i)
        {
            if (myPropList[i].myIndex == _index)
            {
                myPropList[i].SetSelect(true);

                // For purchasers, accept is shown only for a slot that is neither locked nor
                // paid-only; otherwise it is left as it was.
                if (poserMainManager.instance.IsPurchaseUser ()) {
                    if (!myPropList[i].isLock && !myPropList[i].isProOnly)
	                {
						labelAccept.gameObject.SetActive(true);
	                }
	             }
                else 
	             {
						// For non-purchasers, accept and purchase are mutually exclusive: a usable
						// slot shows accept, and anything else shows purchase.
						if (!myPropList[i].isLock && !myPropList[i].isProOnly)
						{
							labelAccept.gameObject.SetActive(true);
							labelPurchase.gameObject.SetActive(false);
						}
						else
						{
							labelAccept.gameObject.SetActive(false);
							labelPurchase.gameObject.SetActive(true);
						}
	                //-----
	                //광고
						if (myPropList[i].isLock && !myPropList[i].isProOnly)
						{
							// A locked slot that is not paid-only goes through OnClickVideoAds.
							// That starts a video when no free time is left, or rebuilds the list
							// through RefreshList, which resets curSelectedIndex to 0.
							OnClickVideoAds();
						}
						//--------
 	             }

            }
            else
            {
                myPropList[i].SetSelect(false);
            }
        }
    }

    #endregion
    #region OnClick_Button
    //---OnCLick Function---

    public void onClickClose()
    {
        // Restores the menu hidden by OpenPopup before the popup deactivates itself.
        poserMainManager.instance.ShowUnderMainMenu(true);
        this.gameObject.SetActive(false);
    }

    public void onClickAccept()
    {
        // Nothing has been selected since OpenPopup cleared the selection to -1.
        if (curSelectedIndex < 0)
        {
            return;
        }

        // Sends the current tab and selected index, with the last two arguments always false and
        // 0.
        poserMainManager.instance.LoadNewProp(curSelectedTap, curSelectedIndex, false, 0);
    }

    public void onClickTap(int _tapIndex)
    {
        // A tapped tab always opens with selection 0.
        SelectTap(_tapIndex);
    }

    #endregion
}
