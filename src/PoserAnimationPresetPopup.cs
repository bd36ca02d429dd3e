using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Popup that lists animation presets, one tab per preset category. Tabs and slots are instantiated
/// from prefabs in Resources.
/// </summary>
public class PoserAnimationPresetPopup : MonoBehaviour {
    public UILabel titleLabel;
    public UILabel closeLabel;
    public UILabel purchaseLabel;
    public UILabel descLabel;
    public UILabel acceptLabel;
    public UILabel watchAdsLabel;
    public UIGrid gridController;
    public UIScrollView mainScroll;
    public UIGrid gridTab;
    public UIScrollView tabScroll;

    /// <summary>
    /// Set by SelectTap and consumed once in LateUpdate, so the grid and scroll view are laid out
    /// again after the frame's updates have run.
    /// </summary>
    bool changeThisPopup = false;
    bool reserveRefresh = false;

    List<PoserUIHandElementConroller> myAnimationList = new List<PoserUIHandElementConroller>();
    List<PoserPosePackUI> myTapList = new List<PoserPosePackUI>();

    int curSelectedTap = -1;
    int curSelectedIndex = -1;

    /// <summary>
    /// Free-mode time left, treated as seconds. While it is above zero, IsLock opens every item.
    /// </summary>
    private float remainTime {
        get { return poserMainManager.instance.FreeModeRemainTime_MainPresetAndProps(); }
    }

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
        if (Input.GetKeyUp(KeyCode.Escape)) {
            OnClickClose();
        }
    }

    /// <summary>
    /// The countdown label only matters for non-purchase users. For example, 125.7 is cast to 125
    /// before dividing, giving 2 and 5 and showing "02:05".
    /// </summary>
    void FixedUpdate()
    {
        if (!poserMainManager.instance.IsPurchaseUser())
        {
            var d = remainTime;
            if (d > 0)
            {
                // The cast applies to d before the division, so fractions of a second are dropped.
                var m = (int)d / 60; ;
                var s = (int)d % 60;                
                watchAdsLabel.text = string.Format("{0:00}:{1:00}", m, s);
            }
            else
            {
                // At zero or below, the label shows string 146 instead of a time.
                watchAdsLabel.text = poserMainManager.instance.GetXmlString(146);
            }
        }
    }

    void LateUpdate() 
    {
        if (reserveRefresh == true)
        {
            gridController.Reposition();
            mainScroll.ResetPosition();
            reserveRefresh = false;
        }
    }

    /// <summary>
    /// 팝업을 여는 함수.
    /// 
    /// 최초 한번만 탭 / 목록 생성
    /// 이후에는 선택값을 초기화하고 탭 문구를 갱신
    /// </summary>
    public void OpenPopup() {
        poserMainManager.instance.ShowUnderMainMenu(false);
        this.gameObject.SetActive(true);
        changeThisPopup = false;

        // The tabs and list are built only on the first open. Later opens keep the last selected
        // tab and its slots, and only clear the selection.
        if (myAnimationList.Count == 0) {
            Init(0);
        }

        curSelectedIndex = -1;

        RefreshText();
    }

    /// <summary>
    /// 팝업을 닫는 함수.
    /// </summary>
    public void OnClickClose() {
        // Closing goes through StartAnimationControl; this method does not deactivate the popup
        // itself.
        poserMainManager.instance.StartAnimationControl();
    }

    /// <summary>
    /// 선택한 애니메이션을 적용하는 함수.
    /// </summary>
    public void OnClickAccept() {
        //선택된 아이템이 없으면 리턴
        if (curSelectedIndex < 0) {
            return;
        }

        // Applies the item in the current tab, using the index last set by SelectItem.
        poserMainManager.instance.SetAnim(curSelectedTap, curSelectedIndex);
    }

    public void OnClickWatchAds()
    {
        // While free time remains, the current tab is rebuilt so its slots pick up the unlocked
        // state. Otherwise a rewarded video is started.
        if (this.remainTime > 0)
        {
            RefreshThisCategory();
        }
        else
        {
            poserMainManager.instance.StartVideoAds(AdRewardType.rewardMovieAds_MainPresetAndProps);
        }
    }

    /// <summary>
    /// 팝업내 탭 문구를 다시 설정하는 함수
    /// </summary>
    public void RefreshText() {
        
        // Tab i is paired with category i. This holds because Init creates one tab per category,
        // in order.
        for (int i = 0; i < myTapList.Count; i++)
        {
            myTapList[i].RefreshThis(poserMainManager.instance.animPresetCategory[i].GetComponent<PoserAnimationGroupController>().categoryStringIndex);      
        }
    }

    public void RefreshList()
    {
        Init(curSelectedTap);
    }

    public void RefreshThisCategory()
    {
        SelectTap(curSelectedTap);
    }

    /// <summary>
    /// 팝업 내 탭 및 애니메이션 목록 초기화 함수
    /// 팝업을 최초로 띄울 때 사용한다.
    /// 팝업안의 모든 내용물 리셋 및 생성 + 기본 설정값으로 초기화
    /// </summary>
    /// <param name="_selectedTap">팝업오픈시 맨 처음 선택되는 탭</param>
    public void Init(int _selectedTap) {
        // Tabs are removed with DestroyImmediate, so they have already left gridTab when it
        // repositions below.
        for (int i = 0; i < myTapList.Count; i++)
        {
            DestroyImmediate(myTapList[i].gameObject);
        }
        myTapList.Clear();

        for (int i = 0; i < myAnimationList.Count; i++) {
            DestroyObject(myAnimationList[i].gameObject);
        }
        myAnimationList.Clear();

        // Tap 그룹을 생성한다.
        var tabCount = poserMainManager.instance.animPresetCategory.Length;
        // The same prefab is used for every tab.
        var tempTap = Resources.Load("PrefabUI_PosePack") as GameObject;
        for (int i = 0; i < tabCount; i++)
        {
            var tap = NGUITools.AddChild(gridTab.gameObject, tempTap);
            int _categoryLanguage = poserMainManager.instance.animPresetCategory[i].GetComponent<PoserAnimationGroupController>().categoryStringIndex;
            tap.GetComponent<PoserPosePackUI>().Setting(this.gameObject, i, 2, _categoryLanguage);
            myTapList.Add(tap.GetComponent<PoserPosePackUI>());
        }
        gridTab.Reposition();
        tabScroll.ResetPosition();

        // The index must be valid for animPresetCategory; with no categories, Init(0) throws here.
        SelectTap(_selectedTap);

        mainScroll.ResetPosition();

        // Both branches hide the purchase, description and accept labels; only the watch-ads label
        // differs.
        if (poserMainManager.instance.IsPurchaseUser() == true)
        {
            purchaseLabel.gameObject.SetActive(false);
            descLabel.gameObject.SetActive(false);
            watchAdsLabel.gameObject.SetActive(false);
            acceptLabel.gameObject.SetActive(false);
        }
        else
        {
            purchaseLabel.gameObject.SetActive(false);
            descLabel.gameObject.SetActive(false);
            watchAdsLabel.gameObject.SetActive(true);
            acceptLabel.gameObject.SetActive(false);
        }

        curSelectedIndex = -1;
        SelectItem(-1);
    }

    //구매 유저가 아니면 체험판 정보에 따라 아이템이 잠겨있는지를 판단한다.
    bool IsLock(int _tab, int _index) {
        //구매 유저면 무조건 열림처리
        if (poserMainManager.instance.IsPurchaseUser() == true) {
            return false;
        }

        //체험판 정보로 판단한다.
        if(this.remainTime > 0)
        {
            return false;
        }

        // Once free time has run out, tab 0 is fully open, tab 1 opens items 0 to 7, and every
        // other tab is locked.
        if (_tab == 0)
        {
            return false;
        }
        else if (_tab == 1)
        {
            if (_index >= 8)
            {
                return true;
            }
        }
        else
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns false for every tab and index.
    /// </summary>
    bool IsProOnly(int _tab, int _index)
    {
        if (poserMainManager.instance.IsPurchaseUser())
        {
            return false;
        }

        return false;
    }


    /// <summary>
    /// 선택된 탭에 해당하는 애니메이션 리스트를 표시하는 함수.
    /// 
    /// 함수의 처리순서
    /// 
    /// (1) 선택된 탭을 기준으로 애니메이션 리스트 최신화 
    /// (2) 각 애니메이션의 잠금 / 프로 전용 여부 설정
    /// (3) 각탭의 선택 상태 갱신
    /// (4) 그리드 및 스크롤뷰 리프레쉬
    /// (5) 선택값 초기화
    /// 
    /// </summary>
    /// <param name="_tapIndex">설정될 탭 인덱스</param>
    public void SelectTap(int _tapIndex) {
        // Rebuilds the slot list for the given tab. The tab index is not range checked.
        curSelectedTap = _tapIndex;
        
        //애니메이션 리스트
        var temp = Resources.Load("PrefabUI_AnimationSlot") as GameObject;

        // Old slots are destroyed with deferred destruction, which is why LateUpdate repeats the
        // layout.
        for (int i = 0; i < myAnimationList.Count; i++) {
            DestroyObject(myAnimationList[i].gameObject);
        }
        myAnimationList.Clear();

        int animCount = poserMainManager.instance.animPresetCategory[_tapIndex].GetComponent<PoserAnimationGroupController>().myChildrenPose.Count;
        string animIconName = poserMainManager.instance.animPresetCategory[_tapIndex].GetComponent<PoserAnimationGroupController>().iconName;
        for (int i = 0; i < animCount; i++) {
            var anim = NGUITools.AddChild(gridController.gameObject, temp);
            // Each slot gets index i, matching its position in myAnimationList. SelectItem relies
            // on this when it indexes the list directly.
            var l = IsLock(_tapIndex, i);
            var proOnly = IsProOnly(_tapIndex, i);
            anim.GetComponent<PoserUIHandElementConroller>().InitAnim(this.gameObject, _tapIndex, i, l, animIconName, poserMainManager.instance.animPresetCategory[_tapIndex].GetComponent<PoserAnimationGroupController>().myChildrenPose[i].animName,proOnly);
            myAnimationList.Add(anim.GetComponent<PoserUIHandElementConroller>());
        }

        for (int i = 0; i < myTapList.Count; i++) {
            if (i == _tapIndex) {
                myTapList[i].SetSelected(true);
            }
            else {
                myTapList[i].SetSelected(false);
            }
        }

        gridController.Reposition();
        mainScroll.ResetPosition();

        // SelectItem(-1) deselects every slot and hides the accept label.
        curSelectedIndex = -1;
        SelectItem(-1);

        reserveRefresh = true;
    }

    /// <summary>
    /// 주어진 인덱스를 참조하여 각 애니메이션의 선택 상태를 갱신하고
    /// 선택된 애니메이션을 적용한다. 잠겨있으면 광고 보기를 실행한다.
    /// </summary>
    /// <param name="_index">선택할 애니메이션 인덱스</param>
    public void SelectItem(int _index) {
        curSelectedIndex = _index;
              
        for (int i = 0; i < myAnimationList.Count; i++) {
            // Matches on myIndex, while the code below indexes by list position; the two agree
            // because SelectTap passes i as the index.
            if (myAnimationList[i].myIndex == _index) {
                myAnimationList[i].SetSelect(true);
            }
            else {
                myAnimationList[i].SetSelect(false);
            }
        }

        // A non-purchase user applies an unlocked item at once. A locked item goes to
        // OnClickWatchAds, and a pro-only item does nothing.
        if(_index > -1)
        {
            if (poserMainManager.instance.IsPurchaseUser() == false)
            {
                if (myAnimationList[_index].isProOnly == false)
                {
                    if (myAnimationList[_index].isLock == false)
                    {
                        poserMainManager.instance.SetAnim(curSelectedTap, curSelectedIndex);
                    }
                    else
                    {
                        OnClickWatchAds();
                    }
                }
                else
                {
                }                
            }
            else
            {
                poserMainManager.instance.SetAnim(curSelectedTap, curSelectedIndex);
            } 
        }
        else
        {
            acceptLabel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 애니메이션 탭들의 버튼 스크립트.
    /// 버튼에 해당하는 탭 메뉴를 선택한다.
    /// </summary>
    /// <param name="_tapIndex">선택할 탭 인덱스</param>
    public void onClickTap(int _tapIndex) {
        SelectTap(_tapIndex);
    }
}
