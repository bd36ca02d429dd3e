/*
 * Keeps the NGUI layout matched to the screen's orientation and size. Start records each anchored
 * widget's original edge offsets, locks an orientation from the purchase state and the saved
 * rotation option, and starts a coroutine that polls the screen size every 1.5 seconds. Whenever
 * the size changes, SetUIRoot switches the UIRoot between fitting width and fitting height at
 * DPICurrent. It also picks a margin for ad space and very tall or wide iPhone screens, and
 * re-anchors every widget at its recorded offsets plus that margin. The shared margin field
 * carries these insets into SetAnchorPotrait and SetAnchorLandscape.
 */
using UnityEngine;
using System.Collections;

public class PoserRotationChecker : MonoBehaviour {
    public UIRoot myRoot;
    public float oldScreenWidth;
    public float oldScreenHeight;

    public UIWidget AnchorLeftTop;
    public UIWidget AnchorRightTop;
    public UIWidget AnchorLeftBottom;
    public UIWidget AnchorRightBottom;

    public UIWidget AnchorLeftTop2;
    public UIWidget AnchorRightTop2;
    public UIWidget AnchorLeftBottom2;

    public UIWidget AnchorleftBottom3;
    public UIWidget AnchorLeftTop3;
    public UIWidget AnchorRightTop3;


    public bool bIPhoneMode;
    private bool bIphoneSuperWide;

    /// <summary>
    /// Original absolute anchor offsets of the matching widgets, captured once in Start. Every
    /// re-layout starts again from these values, so margins are never added on top of earlier
    /// margins.
    /// </summary>
    AnchorOrig leftTopOrig;
    AnchorOrig rightTopOrig;
    AnchorOrig leftBottomOrig;
    AnchorOrig RightBottomOrig;

    AnchorOrig leftTopOrig2;
    AnchorOrig rightTopOrig2;
    AnchorOrig leftBottomOrig3;

    AnchorOrig LeftTopOrig3;
    AnchorOrig RightTopOrig3;

    /// <summary>
    /// Insets added to the recorded offsets. SetUIRoot and SetPurchaseUser overwrite it before
    /// re-anchoring, and a branch that does not call Set reuses the values from the previous call.
    /// </summary>
    AnchorOrig margin = new AnchorOrig();

    /// <summary>
    /// Virtual resolution handed to the UIRoot as manualWidth in portrait or manualHeight in
    /// landscape; ADPixel also uses it to pick the ad strip height.
    /// </summary>
    public int DPICurrent = 720;

    public GameObject RePositionGroup;
    public GameObject screen_rotButton;
    public UISprite screen_rotSprite;

    /// <summary>
    /// Set at the end of Start; until then SetUIRoot and SetPurchaseUser return immediately.
    /// </summary>
    bool _isInit;
    bool isFirstUISet;

    void Awake()
    {
        // The UIRoot must sit on this same GameObject, because SetUIRoot writes its fit settings
        // through this reference.
        myRoot = GetComponent<UIRoot>();
    }

    void Start () {
        // Each SetOrig reads the widget's four anchor offsets as laid out in the scene, so this
        // has to run before any SetAnchor call changes them.
        leftTopOrig = SetOrig(AnchorLeftTop);
        rightTopOrig = SetOrig(AnchorRightTop);
        leftBottomOrig = SetOrig(AnchorLeftBottom);
        RightBottomOrig = SetOrig(AnchorRightBottom);
        leftTopOrig2 = SetOrig(AnchorLeftTop2);
        rightTopOrig2 = SetOrig(AnchorRightTop2);
        leftBottomOrig3 = SetOrig(AnchorleftBottom3);
        LeftTopOrig3 = SetOrig(AnchorLeftTop3);
        RightTopOrig3 = SetOrig(AnchorRightTop3);



        // Only the iPhone player gets the tall-screen and wide-screen margins in SetUIRoot and
        // SetPurchaseUser.
        bIPhoneMode = Application.platform == RuntimePlatform.IPhonePlayer;

        // Non-purchase users lose the rotate button and stay in portrait. Purchase users get the
        // saved screen_rot option: 1 is portrait, 2 landscape left and 3 landscape right, and any
        // other value leaves the orientation unchanged.
        if (!poserMainManager.instance.IsPurchaseUser())
        {
            screen_rotButton.SetActive(false);
            LockPortrait();
        }
        else if (poserMainManager.instance.IsPurchaseUser())
        {
            if (poserMainManager.instance.myOptionData.screen_rot == 1)
            {
                LockPortrait();
            }
            else if (poserMainManager.instance.myOptionData.screen_rot == 2)
            {
                LockLandscapeLeft();
            }
            else if (poserMainManager.instance.myOptionData.screen_rot == 3)
            {
                LockLandscapeRight();
            }
        }
        // _isInit is still false here, so this call returns without doing anything; the first real
        // layout comes from the coroutine after its first 1.5-second wait.
        SetUIRoot();
        StartCoroutine(CheckForChange());
        // DPI_Mode 0 keeps the default setting; any other value asks the main manager to refresh
        // the DPI.
        if (poserMainManager.instance.myOptionData.DPI_Mode != 0)
        {
            poserMainManager.instance.RefreshDPI();
        }

        _isInit = true;
    }

    /// <summary>
    /// Packs the widget's left, right, top and bottom absolute anchor offsets into an AnchorOrig,
    /// passed to the constructor in that order.
    /// </summary>
    AnchorOrig SetOrig(UIWidget widget)
    {
        AnchorOrig temp = new AnchorOrig(widget.leftAnchor.absolute, widget.rightAnchor.absolute, widget.topAnchor.absolute, widget.bottomAnchor.absolute);

        return temp;
    }

    void Update () {
	}

    IEnumerator CheckForChange()
    {
        // Runs two fixed layout passes 1.5 seconds apart, then starts polling. By the first pass
        // Start has already set _isInit, so SetUIRoot really runs.
        yield return new WaitForSeconds(1.5f);
        SetUIRoot();
        yield return new WaitForSeconds(1.5f);
        while (true)
        {
            // check for a change in resolution:
            if (oldScreenWidth != Screen.width || oldScreenHeight != Screen.height ) // repeat would be necessary in case the resolution has changed, but the aspect ratio has not
            {
                SetUIRoot();
            }
            yield return new WaitForSeconds(1.5f);
        }
    }


    /// <summary>
    /// Returns the height in virtual pixels kept free for the ad banner in portrait for
    /// non-purchase users. At DPICurrent 720 it is 110 on any platform; at 960 it is 140, or 170 on
    /// iPhone. Any other DPICurrent gives 0.
    /// </summary>
    int ADPixel()
    {
        if (!bIPhoneMode)
        {
            if (DPICurrent == 720)
            {
                return 110;
            }
            else if (DPICurrent == 960)
            {
                return 140;
            }
        }
        else
        {
            if (DPICurrent == 720)
            {
                return 110;
            }
            else if (DPICurrent == 960)
            {
                return 170;
            }
        }
        return 0;
    }


    /// <summary>
    /// Each Lock method forces an orientation and swaps the rotate button's icon to match, resizing
    /// the sprite to its native size.
    /// </summary>
    public void LockPortrait()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        screen_rotSprite.spriteName = "Img_PoserUI_Icon_CellphoneRotateLock01";
        screen_rotSprite.MakePixelPerfect();
    }

    public void LockLandscapeLeft()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        screen_rotSprite.spriteName = "Img_PoserUI_Icon_CellphoneRotateEnable01";
        screen_rotSprite.MakePixelPerfect();
    }

    public void LockLandscapeRight()
    {
        Screen.orientation = ScreenOrientation.LandscapeRight;
        screen_rotSprite.spriteName = "Img_PoserUI_Icon_CellphoneRotateEnable02";
        screen_rotSprite.MakePixelPerfect();
    }


    /// <summary>
    /// Re-lays out the portrait anchors after a purchase: ad space is dropped from the margin,
    /// iPhone switches to auto-rotation and the rotate button appears. Screens taller than twice
    /// their width get the Set arguments 20, 20, 80, 80, e.g. 1125 by 2436, a ratio of about 2.17.
    /// All other screens get zero insets.
    /// </summary>
    public void SetPurchaseUser()
    {
        if (!_isInit)
            return;

        if (bIPhoneMode && (float)Screen.height / (float)Screen.width > 2f)
        {
            margin.Set(20, 20, 80, 80);
        }
        else
        {
            margin.Set(0, 0, 0, 0);
        }
        // Only iPhone is switched to auto-rotation here; on other platforms the orientation locked
        // in Start stays.
        if (bIPhoneMode) { Screen.orientation = ScreenOrientation.AutoRotation; }


        screen_rotButton.SetActive(true);

        // Potrait
        SetAnchorPotrait(leftTopOrig, AnchorLeftTop, true, true);
        SetAnchorPotrait(rightTopOrig, AnchorRightTop, false, true);
        SetAnchorPotrait(leftBottomOrig, AnchorLeftBottom, true, false);
        SetAnchorPotrait(RightBottomOrig, AnchorRightBottom, false, false);
        SetAnchorPotrait(leftTopOrig2, AnchorLeftTop2, true, true);
        SetAnchorPotrait(rightTopOrig2, AnchorRightTop2, false, true);
        SetAnchorPotrait(leftBottomOrig, AnchorLeftBottom2, true, false);
        SetAnchorPotrait(leftBottomOrig3, AnchorleftBottom3, true, false);
        SetAnchorPotrait(LeftTopOrig3, AnchorLeftTop3, true, true);
        SetAnchorPotrait(RightTopOrig3, AnchorRightTop3, false, true);
    }

    /// <summary>
    /// Picks portrait only when the width is less than the height, so a square screen takes the
    /// landscape branch. Ends by recording the screen size, so the polling coroutine sees no change
    /// until the screen changes again.
    /// </summary>
    public void SetUIRoot()
    {
        if (!_isInit)
            return;

        if (Screen.width < Screen.height)
        {
            // Portrait margins: purchase users get none, and others get ADPixel() as the fourth
            // Set argument. For example, a non-purchase Android device at DPICurrent 960 gets 0,
            // 0, 0, 140.
            bool isPurchase = poserMainManager.instance.IsPurchaseUser();
            if (isPurchase)
                margin.Set(0, 0, 0, 0);
            else
                margin.Set(0, 0, 0, ADPixel());
            // With fitWidth and manualWidth, NGUI scales the UI so the screen width spans
            // DPICurrent virtual pixels, whatever the height.
            myRoot.fitWidth = true;
            myRoot.manualWidth = DPICurrent;
            myRoot.fitHeight = false;
            // On iPhone screens taller than twice their width, this replaces the margin set above
            // with side and top insets. Non-purchase users still get ADPixel() plus 10 at the
            // bottom, e.g. 120 at DPICurrent 720.
            if (bIPhoneMode && (float)Screen.height / (float)Screen.width > 2f)
            {
                if (!isPurchase)
                    margin.Set(10, 10, 80, ADPixel() + 10);
                else
                    margin.Set(10, 10, 80, 60);
            }

            //portrait
            SetAnchorPotrait(leftTopOrig, AnchorLeftTop, true, true);
            SetAnchorPotrait(rightTopOrig, AnchorRightTop, false, true);
            SetAnchorPotrait(leftBottomOrig, AnchorLeftBottom, true, false);
            SetAnchorPotrait(RightBottomOrig, AnchorRightBottom, false, false);
            SetAnchorPotrait(leftTopOrig2, AnchorLeftTop2, true, true);
            SetAnchorPotrait(rightTopOrig2, AnchorRightTop2, false, true);
            SetAnchorPotrait(leftBottomOrig, AnchorLeftBottom2, true, false);
            SetAnchorPotrait(leftBottomOrig3, AnchorleftBottom3, true, false);
            SetAnchorPotrait(LeftTopOrig3, AnchorLeftTop3, true, true);
            SetAnchorPotrait(RightTopOrig3, AnchorRightTop3, false, true);

            // In portrait the group sits 180 units higher than in landscape.
            RePositionGroup.transform.localPosition = new Vector3(15, 180, 0);
        }
        else
        {
            // Landscape fits the height instead, so the screen height spans DPICurrent virtual
            // pixels.
            myRoot.fitHeight = true;
            myRoot.manualHeight = DPICurrent;
            myRoot.fitWidth = false;
            // Only iPhone screens wider than twice their height set a margin here; otherwise the
            // margin from the last Set call is reused unchanged.
            if (bIPhoneMode && (float)Screen.width / (float)Screen.height > 2f)
            {
                margin.Set(120, 120, 10, 40);
            }


            //landscape
            SetAnchorLandscape(leftTopOrig, AnchorLeftTop, true, true);
            SetAnchorLandscape(rightTopOrig, AnchorRightTop, false, true);
            SetAnchorLandscape(leftTopOrig2, AnchorLeftTop2, true, true);
            SetAnchorLandscape(rightTopOrig2, AnchorRightTop2, false, true);
            SetAnchorLandscape(leftBottomOrig, AnchorLeftBottom, true, false);
            SetAnchorLandscape(RightBottomOrig, AnchorRightBottom, false, false);
            SetAnchorLandscape(leftBottomOrig, AnchorLeftBottom2, true, false);
            SetAnchorLandscape(leftBottomOrig3, AnchorleftBottom3, true, false);
            SetAnchorLandscape(LeftTopOrig3, AnchorLeftTop3, true, true);
            SetAnchorLandscape(RightTopOrig3, AnchorRightTop3, false, true);

            RePositionGroup.transform.localPosition = new Vector3(15, 0, 0);
        }

        // Stored as floats and compared against Screen.width and Screen.height by CheckForChange.
        oldScreenWidth = Screen.width;
        oldScreenHeight = Screen.height;

    }



    /// <summary>
    /// Anchors the widget to the screen's left edge (relative 0) or right edge (1), and to the top
    /// (1) or bottom (0), or to the vertical middle (0.5) when isCenter is set. The margin is then
    /// applied inward from that edge. A left widget with a recorded left offset of 10 and a left
    /// inset of 20 ends at 30; a right widget with offset -10 and a right inset of 20 ends at -30.
    /// </summary>
    void SetAnchorPotrait(AnchorOrig orig, UIWidget widget, bool isLeft, bool isTop, bool isCenter = false)
    {
        widget.leftAnchor.relative = isLeft ? 0 : 1;
        widget.leftAnchor.absolute = isLeft ? orig.leftAnchor + margin.leftAnchor : orig.leftAnchor - margin.rightAnchor;
        widget.rightAnchor.relative = isLeft ? 0 : 1;
        widget.rightAnchor.absolute = isLeft ? orig.rightAnchor + margin.leftAnchor : orig.rightAnchor - margin.rightAnchor;

        if (!isCenter)
        {
            widget.bottomAnchor.relative = isTop ? 1 : 0;
            widget.bottomAnchor.absolute = isTop ? orig.bottomAnchor - margin.topAnchor : orig.bottomAnchor + margin.bottomAnchor;
            widget.topAnchor.relative = isTop ? 1 : 0;
            widget.topAnchor.absolute = isTop ? orig.topAnchor - margin.topAnchor : orig.topAnchor + margin.bottomAnchor;
        }
        else
        {
            widget.bottomAnchor.relative = 0.5f;
            widget.bottomAnchor.absolute = isTop ? orig.bottomAnchor - margin.topAnchor : orig.bottomAnchor + margin.bottomAnchor;
            widget.topAnchor.relative = 0.5f;
            widget.topAnchor.absolute = isTop ? orig.topAnchor - margin.topAnchor : orig.topAnchor + margin.bottomAnchor;
        }
        // Makes NGUI apply the changed anchor settings to the widget right away.
        widget.ResetAndUpdateAnchors();
    }

    /// <summary>
    /// Uses the same edge and margin arithmetic as SetAnchorPotrait. The landscape result differs
    /// only through the margin and UIRoot fit that SetUIRoot sets before calling it.
    /// </summary>
    void SetAnchorLandscape(AnchorOrig orig, UIWidget widget, bool isLeft, bool isTop, bool isCenter = false)
    {
        widget.leftAnchor.relative = isLeft ? 0 : 1;
        widget.leftAnchor.absolute = isLeft ? orig.leftAnchor + margin.leftAnchor : orig.leftAnchor - margin.rightAnchor;
        widget.rightAnchor.relative = isLeft ? 0 : 1;
        widget.rightAnchor.absolute = isLeft ? orig.rightAnchor + margin.leftAnchor : orig.rightAnchor - margin.rightAnchor;

        if (!isCenter)
        {
            widget.bottomAnchor.relative = isTop ? 1 : 0;
            widget.bottomAnchor.absolute = isTop ? orig.bottomAnchor - margin.topAnchor : orig.bottomAnchor + margin.bottomAnchor;
            widget.topAnchor.relative = isTop ? 1 : 0;
            widget.topAnchor.absolute = isTop ? orig.topAnchor - margin.topAnchor : orig.topAnchor + margin.bottomAnchor;
        }
        else
        {
            widget.bottomAnchor.relative = 0.5f;
            widget.bottomAnchor.absolute = isTop ? orig.bottomAnchor - margin.topAnchor : orig.bottomAnchor + margin.bottomAnchor;
            widget.topAnchor.relative = 0.5f;
            widget.topAnchor.absolute = isTop ? orig.topAnchor - margin.topAnchor : orig.topAnchor + margin.bottomAnchor;
        }
        widget.ResetAndUpdateAnchors();
    }    
}
