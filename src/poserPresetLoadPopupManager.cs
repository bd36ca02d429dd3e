/*
 * Manages the hand-pose popup. It fills a grid with one slot per hand preset, marks slots locked
 * or pro-only for non-purchasers, shows an ad countdown and applies the selected pose to the main
 * manager. OpenPopup builds the slots through Init the first time and afterwards only re-evaluates
 * locks through RefreshListOnly. Lock state depends on IsPurchaseUser and on the time left from
 * FreeModeRemainTime_ShoeProp.
 */
using System.Collections.Generic;
using UnityEngine;

//손포즈 아이템이 있는 스크롤뷰를 관리
public class poserPresetLoadPopupManager : MonoBehaviour
{
    public UIGrid GridController;

    public UILabel labelPurchase;

    //포즈가 잠겨있을때 띄우는 문구
    public UILabel labelDesc;
    public UILabel labelTitle;
    public UILabel labelClosePopup;

    public UILabel labelWatchAds;
    public int curSelectedIndex;

    public List<PoserUIHandElementConroller> myPoseList = new List<PoserUIHandElementConroller>();
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Running in FixedUpdate keeps the countdown label current while the popup is active;
    /// purchasers see no change here.
    /// </summary>
    void FixedUpdate()
    {
        // Prop / Pose 공용!!
        // 광고 보여주기 (시간 지정)
        if (poserMainManager.instance.IsPurchaseUser()){
			// 인앱 구매자 - 보여줄 거 없음
		}else{
			// 비구매자 - 광고보고 열기
			float remainTime = poserMainManager.instance.FreeModeRemainTime_ShoeProp();

			if (remainTime > 0)
			{
				// The cast applies before the division, so 125.7 seconds becomes 125, giving 2
				// minutes and 5 seconds and the text 02:05.
				int minutes = (int)remainTime / 60;
				int seconds = (int)remainTime % 60;

				// 시간 표시
				this.labelWatchAds.text = string.Format("{0:00}:{1:00}", minutes, seconds);
            }
			else
			{
				// 그냥 Watch Ads
				this.labelWatchAds.text = poserMainManager.instance.GetXmlString(146);
			}
		}
    }


	public void OnClickWatchAds()
	{
		// With no free time left, a rewarded video is started; while time remains, the press only
		// re-evaluates the slot locks.
		if (poserMainManager.instance.FreeModeRemainTime_ShoeProp () <= 0) {
			poserMainManager.instance.StartVideoAds (AdRewardType.rewardMovieAds_ShoeProps);
        }
        else
        {
			RefreshListOnly ();
        }
	}

    public void RefreshListOnly()
    {
        for (int i = 0; i < myPoseList.Count; ++i)
        {
            bool _lock = false;
            bool _bPro = false;

            //구매자가 아닌경우
            if (!poserMainManager.instance.IsPurchaseUser())
            {
                labelWatchAds.gameObject.SetActive(true);

                // Tiers for non-purchasers: slots 0 to 3 are open, 4 to 9 are locked, and 10 and
                // above are locked and pro. Remaining ad time clears the lock but never the pro
                // flag, so slot 12 with 30 seconds left is unlocked yet still pro-only.
                if (i <= 3)
                {
                    _lock = false;
                }
                else if(i < 10)
                {
                    _lock = true;
                    _bPro = false;
                }
                else
                {
                    _bPro = true;
                    _lock = true;
                }

                //구매자가 아니더라도 광고시청하면 잠금 풀림.
                if (poserMainManager.instance.FreeModeRemainTime_ShoeProp() > 0.0f)
                    _lock = false;

                labelPurchase.gameObject.SetActive(true);

            }
            else //구매자경우
            {
                labelPurchase.gameObject.SetActive(false);
                labelWatchAds.gameObject.SetActive(false);
            }

            // Existing slot objects are reused here; only their lock flags are reinitialized.
            myPoseList[i].Init(gameObject, i, _lock, 0, _bPro);

        }
    }

    public void Init()
    {
        for (int i = 0; i < myPoseList.Count; ++i)
        {
            // Previous slots are destroyed and the list cleared, so a rebuild never duplicates
            // entries.
            DestroyObject(myPoseList[i].gameObject);
        }

        myPoseList.Clear();
        GameObject prefabItem = Resources.Load("PrefabUI_HandPoseSlot") as GameObject;
        // The slot count follows GetCountHandPreset, so a count of zero leaves an empty grid, and
        // every later OpenPopup runs Init again.
        for (int i = 0; i < poserMainManager.instance.GetCountHandPreset(); ++i)
        {
            GameObject curItem = GameObject.Instantiate(prefabItem);
            curItem.transform.parent = GridController.transform;
            curItem.transform.localScale = Vector3.one;

            bool _lock = false;      //true로 바꾸면 잠겨있는 아이템 UI가 뜸
            bool _bPro = false;

            //구매자가 아닌경우
            if(!poserMainManager.instance.IsPurchaseUser())
            {
                if (i <= 3)
                {
                    _lock = false;
                }
                else if(i<10)
                {
                    _lock = true;
                    _bPro = false;
                }
                else
                {
                    _lock = true;
                    _bPro = true;
                }

                //구매자가 아니더라도 광고시청하면 잠금 풀림.
                if (poserMainManager.instance.FreeModeRemainTime_ShoeProp() > 0.0f)
                {
                    _lock = false;

                }

                labelPurchase.gameObject.SetActive(true);
                labelWatchAds.gameObject.SetActive(true);
            }
            else //구매자경우
            {
                labelWatchAds.gameObject.SetActive(false);
                labelPurchase.gameObject.SetActive(false);
            }

            curItem.GetComponent<PoserUIHandElementConroller>().Init(gameObject, i, _lock, 0, _bPro);

            myPoseList.Add(curItem.GetComponent<PoserUIHandElementConroller>());
        }

        // Reposition runs once, after all slots are parented, so the grid lays them out together.
        GridController.Reposition();
    }

    public void OpenPopup(int curHandSide, int curHandPoseSelected)
    {
        gameObject.SetActive(true);
        if (myPoseList.Count == 0)
        {
            Init();
        }
        else
        {
            RefreshListOnly();
        }
        
        //제목
        if (curHandSide == 0)
        {
            // Hand side 0 takes title string 29, and any other side takes string 30.
            labelTitle.gameObject.GetComponent<PoserFixedString>().SetText(29);
        }
        else
        {
            labelTitle.gameObject.GetComponent<PoserFixedString>().SetText(30);
        }

        // SelectItem highlights the slot whose myIndex matches and applies the pose only when that
        // slot is neither locked nor pro-only; a locked choice stays highlighted without changing
        // the hand.
        SelectItem(curHandPoseSelected);

        curSelectedIndex = curHandPoseSelected;
    }

    public void RefreshList()
    {
        Init();
    }

    public void SelectItem(int _index)
    {
        for (int i = 0; i < myPoseList.Count; ++i)
        {
            if (myPoseList[i].myIndex == _index)
            {
                myPoseList[i].SetSelect(true);

                if (!myPoseList[i].isLock && !myPoseList[i].isProOnly)
                {
                    poserMainManager.instance.SetHandPose(_index);
                }
            }
            else
            {
                myPoseList[i].SetSelect(false);
            }
        }
    }

    public void onClickClose()
    {
        poserMainManager.instance.CloseHandPresetPopup();
        gameObject.SetActive(false);
    }
}
