/*
 * Runs the popup that lists hand poses and hand props for one hand of a model, grouped into tabs.
 * OpenPopup stores the model and hand side, then builds the tabs through Init on first use or
 * switches to the pose tab through SelectTap. Init fills curTapInfo with the pose tab, the hand
 * prop tab and any purchased pack tabs, and creates one tab button for each. SelectTap destroys
 * the previous tab's slots and creates one slot per item of the chosen tab. Clicking a slot goes
 * to SelectItem, which applies the pose or prop through poserMainManager, and LateUpdate repeats
 * the grid layout that SelectTap requested.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoserHandPoseAndPropPopupManager : MonoBehaviour
{
    public UIGrid GridController;
    public UILabel labelPurchase;
    public UILabel labelDesc;

    public UILabel labelTitle;

    public UILabel labelClosePopup;
    public UILabel labelAccept;

    public UIScrollView scrollMain;

    public UIGrid TapGrid;
    public UIScrollView scrollTap;

    public List<PoserUIHandElementConroller> myPropList = new List<PoserUIHandElementConroller>();
    public List<PoserTapElementController> myTapList = new List<PoserTapElementController>();
    private List<poserPopupTabInfo> curTapInfo = new List<poserPopupTabInfo>();

    /// <summary>
    /// curSelectedTap holds a tab's category index (its poserPopupTabInfo.index), not its position
    /// in curTapInfo. It stays -1 until the first SelectTap.
    /// </summary>
    public int curSelectedTap = -1;
    public int curSelectedCategory = -1;
    public int curSelectedIndex = -1;

    public bool bChangeThisPopup = false;
    /// <summary>
    /// Set by SelectTap so that LateUpdate lays out the grid and resets scrolling once more;
    /// LateUpdate then clears it.
    /// </summary>
    public bool reserveRefresh = false;

    public poserModelController targetModel;

    /// <summary>
    /// Set by Init so that the next SelectTap rebuilds the slots even when the same tab is already
    /// selected.
    /// </summary>
    private bool isRefresh = false;

    public UILabel labelWatchAds;
    public int curHandSide;

    public UILabel labelFingerEdit;

    private bool purchaseDLC = false;

    /// <summary>
    /// Remaining free-mode time for shoe and prop items. While it is above zero, SelectTap builds
    /// prop slots unlocked.
    /// </summary>
    private float remainTime
    {
        get
        {
            return poserMainManager.instance.FreeModeRemainTime_ShoeProp();
        }
    }
    
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (UnityEngine.Input.GetKeyUp(KeyCode.Escape))
        {
            onClickClose();
        }
    }

    void FixedUpdate()
    {
    }

    public void OnClickVideoAds()
    {
        // With no free time left, a rewarded video is started; otherwise the current tab's slots
        // are refreshed.
        if (poserMainManager.instance.FreeModeRemainTime_ShoeProp() <= 0)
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
        if (reserveRefresh == true)
        {
            GridController.Reposition();
            scrollMain.ResetPosition();
            reserveRefresh = false;
        }
    }

    private bool IsLock(int _tab, int _index)
    {
        if (poserMainManager.instance.IsPurchaseUser())
        {
            return false;
        }
        return false;
    }


    /// <summary>
    /// Items that need the full purchase are hand poses 18 and above and hand props 5 and above;
    /// pack tabs and buyers have none. For example, a non-buyer sees tab 1 item 6 as pro-only, but
    /// not item 4.
    /// </summary>
    private bool IsProOnly(int _tab, int _index)
    {
        if (poserMainManager.instance.IsPurchaseUser())
        {
            return false;
        }

        if (_tab == 0)
        {
            if (_index >= 18)
            {
                return true;
            }
        }
        else if (_tab == 1)
        {
            if (_index >= 5)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Updates the flags on the existing slots without rebuilding them; slot i is checked as item i
    /// of the tab.
    /// </summary>
    private void RefreshSlot(int _tab)
    {
        for (int i = 0; i < myPropList.Count; i++)
        {
            bool isLock = IsLock(_tab, i);
            bool isProOnly = IsProOnly(_tab, i);

            myPropList[i].Refresh(isLock, isProOnly);
        }
    }

    public void SelectTap(int _tab, int _defaultSelect = 0)
    {
        
        // Reselecting the current tab only refreshes the flags and returns, so _defaultSelect is
        // not applied in that case.
        if (isRefresh == false)
        {
            if (curSelectedTap == _tab)
            {
                RefreshSlot(_tab);
                return;
            }
        }

        // Finds the tab's position in curTapInfo. A category that is not in the list, such as a
        // pack that has not been bought, falls back to position 0, the pose tab.
        int tapIndex = 0;
        for (int i = 0; i < curTapInfo.Count; i++)
        {
            if (curTapInfo[i].index == _tab)
            {
                tapIndex = i;
                break;
            }
        }

        // The finger edit label is shown only when the resolved tab is the pose tab.
        if (tapIndex == 0)
        {
            // Hand Pose
            if (labelFingerEdit != null)
                labelFingerEdit.gameObject.SetActive(true);
        }
        else
        {
            if (labelFingerEdit != null)
                labelFingerEdit.gameObject.SetActive(false);
        }
        

        isRefresh = false;
        curSelectedTap = _tab;

        // Old slots are destroyed and the list is cleared, so SelectItem and SelectItemOnly see
        // only the new slots.
        for (int i = 0; i < myPropList.Count; i++)
        {
            DestroyObject(myPropList[i].gameObject);
        }
        myPropList.Clear();

        // Pose tab slots come from the pose prefab and receive only their number. Every other tab
        // uses the prop prefab with its category, number and sprite prefix.
        if (curTapInfo[tapIndex].index == 0)
        {
            GameObject loadFrame = Resources.Load("PrefabUI_HandPoseSlot") as GameObject;
            for (int i = 0; i < curTapInfo[tapIndex].count_Child; i++)
            {
                GameObject obj = NGUITools.AddChild(GridController.gameObject, loadFrame);

                bool isLock = IsLock(curTapInfo[tapIndex].index, i);
                bool isProOnly = IsProOnly(curTapInfo[tapIndex].index, i);

                obj.GetComponent<PoserUIHandElementConroller>().Init(gameObject, i, isLock,4, isProOnly);       // 4는 hand/prop pose type
                myPropList.Add(obj.GetComponent<PoserUIHandElementConroller>());
            }
        }
        else
        {
            GameObject loadFrame = Resources.Load("PrefabUI_ModelPoseSlot") as GameObject;
            for (int i = 0; i < curTapInfo[tapIndex].count_Child; i++)
            {
                GameObject obj = NGUITools.AddChild(GridController.gameObject, loadFrame);

                bool isLock = IsLock(curTapInfo[tapIndex].index, i);
                bool isProOnly = IsProOnly(curTapInfo[tapIndex].index, i);

                // While free-mode time remains, every prop slot is unlocked.
                if (remainTime > 0)
                {
                    isLock = false;
                }

                obj.GetComponent<PoserUIHandElementConroller>().InitPropElement(gameObject, curTapInfo[tapIndex].index, i, isLock, curTapInfo[tapIndex].spriteName, isProOnly);
                obj.GetComponent<PoserUIHandElementConroller>().myType = 4;       // 4는 hand/prop pose type
                myPropList.Add(obj.GetComponent<PoserUIHandElementConroller>());
            }
        }

        // Tab buttons are matched by category index, which Init gave them as their number.
        for (int i = 0; i < myTapList.Count; i++)
        {
            if (myTapList[i].myIndex == _tab)
            {
                myTapList[i].SetSelect(true);
            }
            else
            {
                myTapList[i].SetSelect(false);
            }
        }

        GridController.Reposition();
        scrollMain.ResetPosition();

        // Only highlights the default item; nothing is applied to the model here.
        curSelectedIndex = _defaultSelect;
        SelectItemOnly(curSelectedIndex);

        reserveRefresh = true;
    }

    public void Init(int _selectedTap = 0, int _selectID = 0)
    {
        // Forces the SelectTap at the end of this method to rebuild even if the tab number has not
        // changed.
        isRefresh = true;

        curTapInfo.Clear();

        for (int i = 0; i < myTapList.Count; i++)
        {
            DestroyObject(myTapList[i].gameObject);
        }
        myTapList.Clear();

        // Each entry holds category index, label string index, item count and sprite name prefix.
        // The pose count comes from the manager's presets; hand props have 9 items and the packs
        // have 74 and 26.
        poserPopupTabInfo info_HandPose = new poserPopupTabInfo(0, 38, poserMainManager.instance.GetCountHandPreset(), "Img_PoserUI_Icon_HandPose_");
        poserPopupTabInfo info_HandProp = new poserPopupTabInfo(1, 37, 9, "Prop_Hands_");
        poserPopupTabInfo info_FantasyProp = new poserPopupTabInfo(2, 209, 74, "FantasyPack_HandProp_");

        poserPopupTabInfo info_ModernProp = new poserPopupTabInfo(3, 280, 26, "dlc_modern_");

        curTapInfo.Add(info_HandPose);
        curTapInfo.Add(info_HandProp);

        // add DLC tabs
        if (poserMainManager.instance.IsPurchaseDLC(1))
        {
            // Pack tabs keep their category numbers 2 and 3 even when only one pack is bought, so
            // a tab's position in curTapInfo and its category index can differ.
            curTapInfo.Add(info_FantasyProp);
        }
        if (poserMainManager.instance.IsPurchaseDLC(2))
        {
            curTapInfo.Add(info_ModernProp);
        }

        GameObject loadFrame = Resources.Load("PoseTabElement") as GameObject;
        for (int i = 0; i < curTapInfo.Count; i++)
        {
            GameObject obj = NGUITools.AddChild(TapGrid.gameObject, loadFrame);
            // The tab button is given the category index as its number, not its position in the
            // list.
            obj.GetComponent<PoserTapElementController>().Init(gameObject, poserMainManager.instance.GetXmlString(curTapInfo[i].textStrIndex), curTapInfo[i].index, false, 4);
            myTapList.Add(obj.GetComponent<PoserTapElementController>());
        }

        TapGrid.Reposition();
        SelectTap(_selectedTap, _selectID);

        if (poserMainManager.instance.IsPurchaseUser())
        {
            labelPurchase.gameObject.SetActive(false);
        }
        else
        {
            labelPurchase.gameObject.SetActive(true);
        }
    }

    public void OpenPopup(poserModelController _targetModel, int handSide = 0)
    {
        // Hand side 0 is the left hand and any other value the right; the side picks the current
        // pose and the title string.
        curHandSide = handSide;
        poserMainManager.instance.ShowUnderMainMenu(false);

        targetModel = _targetModel;
        gameObject.SetActive(true);
        bChangeThisPopup = false;

        int curid = 0;

        if (handSide == 0)
        {
            curid = _targetModel.curLeftHandPose;
            labelTitle.gameObject.GetComponent<PoserFixedString>().SetText(29);
        }
        else
        {
            curid = _targetModel.curRightHandPose;
            labelTitle.gameObject.GetComponent<PoserFixedString>().SetText(30);
        }

        // Tabs are built only once. Later openings switch to the pose tab with the model's current
        // pose.
        if (myTapList.Count == 0)
        {
            Init(0, curid);
        }
        else
        {
            SelectTap(0, curid);
        }
        // Set again after the tab switch, because SelectTap returns early without its default
        // selection when the pose tab was already open.
        curSelectedIndex = curid;

        purchaseDLC = false;

        RefreshText();
        SelectItemOnly(curSelectedIndex);
    }

    public void RefreshText()
    {
        if (myTapList.Count <= 0)
        {
            return;
        }
        // Init always adds the pose tab and the hand prop tab first, so whenever any tabs exist,
        // positions 0 and 1 exist.
        myTapList[0].RefreshThis(poserMainManager.instance.GetXmlString(38));
        myTapList[1].RefreshThis(poserMainManager.instance.GetXmlString(37));
    }

    public void RefreshList()
    {
        // A bought or revoked pack changes the tabs; a list not built yet is built on the first open.
        if (myTapList.Count > 0)
        {
            Init();
        }
    }

    public void RefreshThisCategory()
    {
        RefreshSlot(curSelectedTap);
    }

    /// <summary>
    /// Highlights the slot whose myIndex matches without applying anything; -1 clears all
    /// highlights.
    /// </summary>
    public void SelectItemOnly(int _index)
    {
        curSelectedIndex = _index;
        for (int i = 0; i < myPropList.Count; i++)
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
    /// The slot is highlighted and applied only when it is neither locked nor pro-only, but
    /// curSelectedIndex is updated either way.
    /// </summary>
    public void SelectItem(int _index)
    {
        curSelectedIndex = _index;
        for (int i = 0; i < myPropList.Count; i++)
        {
            if (myPropList[i].myIndex == _index)
            {
                if (myPropList[i].isLock == false && myPropList[i].isProOnly == false)
                {
                    myPropList[i].SetSelect(true);

                    if( curSelectedTap == 0 )
                    {
                        poserMainManager.instance.SetHandPose(_index);
                    }
                    else
                    {
                        // The tab's category minus one is the prop category passed on: tab 1 gives
                        // 0, tab 2 gives 1 and tab 3 gives 2.
                        poserMainManager.instance.SetHandProp(curSelectedTap - 1, _index);
                    }
                }
            }
            else
            {
                myPropList[i].SetSelect(false);
            }
        }
    }

    public void onClickClose()
    {
        poserMainManager.instance.ShowUnderMainMenu(true);
        gameObject.SetActive(false);
        poserMainManager.instance.CloseHandPresetPopup();
    }

    public void onClickAccept()
    {
        // Nothing is sent while no item is selected, for example after opening a prop tab the hand
        // does not use.
        if( curSelectedIndex < 0 )
        {
            return;
        }
        poserMainManager.instance.SetModelPreset(curSelectedTap, curSelectedIndex, false);
    }

    public void onClickTap(int _tapIndex)
    {
        if (_tapIndex == 0)      // for hand pose
        {
            if (curHandSide == 0)
            {
                SelectTap(_tapIndex, targetModel.curLeftHandPose);
            }
            else
            {
                SelectTap(_tapIndex, targetModel.curRightHandPose);
            }
           
        }
        else
        {
            if (curHandSide == 0)
            {
                // A prop is preselected only when the hand's current category matches the tab:
                // category 0 with tab 1, or category 1 with tab 2. Otherwise -1 leaves no slot
                // highlighted.
                int _index = -1;
                if (targetModel.myLeftHandController.curCategory == 0 && _tapIndex == 1)
                {
                    _index = targetModel.myLeftHandController.curPropIndex;
                }
                if (targetModel.myLeftHandController.curCategory == 1 && _tapIndex == 2)
                {
                    _index = targetModel.myLeftHandController.curPropIndex;
                }
                SelectTap(_tapIndex, _index);
            }
            else
            {
                int _index = -1;
                if (targetModel.myRightHandController.curCategory == 0 && _tapIndex == 1)
                {
                    _index = targetModel.myRightHandController.curPropIndex;
                }
                if (targetModel.myRightHandController.curCategory == 1 && _tapIndex == 2)
                {
                    _index = targetModel.myRightHandController.curPropIndex;
                }
                SelectTap(_tapIndex, _index);
            }
        }
    }

    public void onClickEditFinger()
    {
        // Hides the popup, the menus and the joint handles, then passes the selected pose, the
        // hand side and the model's ID to the finger editor. setVisible shows them again.
        poserMainManager.instance.popupsBG.SetActive(false);
        poserMainManager.instance.ShowUnderMainMenu(false);
        poserMainManager.instance.ShowTopMainMenu(false);
        poserMainManager.instance.mainJointController.SetHideAll();
        gameObject.SetActive(false);
        poserMainManager.instance.FingerEditManager.SetTargetFingerInfo(curSelectedIndex, curHandSide, targetModel.uniqueID);
    }

    
    /// <summary>
    /// Reverses the hiding done in onClickEditFinger.
    /// </summary>
    public void setVisible()
    {
        poserMainManager.instance.popupsBG.SetActive(true);
        gameObject.SetActive(true);
        poserMainManager.instance.ShowUnderMainMenu(true);
        poserMainManager.instance.ShowTopMainMenu(true);
    }

    /// <summary>
    /// Describes one tab by category index, label string index, number of items and sprite prefix;
    /// the constructor sets only these four fields.
    /// </summary>
    private class poserPopupTabInfo
    {
        public int index;
        public int textStrIndex;
        public int count_Child;
        public string spriteName;

        public string prefabName;
        public float ratio_spriteScale;
        public int elementType;

        public poserPopupTabInfo(int _idx, int _textIdx, int _countChild, string _sprName)
        {
            index = _idx;
            textStrIndex = _textIdx;
            count_Child = _countChild;
            spriteName = _sprName;
        }
    }
}
