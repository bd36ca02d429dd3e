using UnityEngine;

/// <summary>
/// Banners, interstitials and rewarded videos for free users. The ad service is not part of the
/// app and fills no ad by itself: ShowRewardVideo only asks for a video, and the reward comes
/// through OnRewardedVideoCompleted, the service's reward event, for a video that was asked for.
/// After RemoveAds no banner or interstitial shows. What is on screen is kept in the fields.
/// </summary>
public class PoserAdManager : MonoBehaviour {
    public bool isInitialized = false;
    public bool isRemovedAds = false;

    /// <summary>
    /// Banner 0 is the start menu's, banner 1 the editor's (poserStartMenu swaps them).
    /// </summary>
    public bool[] isShowBanner = new bool[2];
    public int countInterstitial = 0;
    public int countRewardVideo = 0;
    public bool isWaitingReward = false;

    public void InitAdMob()
    {
        isInitialized = true;
    }

    public void ShowBanner(int _index)
    {
        if (!isInitialized || isRemovedAds)
        {
            return;
        }
        isShowBanner[_index] = true;
    }

    public void HideBanner(int _index)
    {
        isShowBanner[_index] = false;
    }

    public void ShowInterstitial()
    {
        if (!isInitialized || isRemovedAds)
        {
            return;
        }
        countInterstitial++;
    }

    public void RemoveAds()
    {
        isRemovedAds = true;
        for (int i = 0; i < isShowBanner.Length; i++)
        {
            isShowBanner[i] = false;
        }
    }

    public void ShowRewardVideo()
    {
        countRewardVideo++;
        isWaitingReward = true;
    }

    /// <summary>
    /// The ad service's reward event: the video asked for was watched to the end.
    /// </summary>
    public void OnRewardedVideoCompleted()
    {
        if (!isWaitingReward)
        {
            return;
        }
        isWaitingReward = false;
        poserMainManager.instance.SuccessRewardAds();
    }
}
