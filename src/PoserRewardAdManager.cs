/*
 * Rewarded video hooks whose Initialize and show methods have empty bodies; only the event handler
 * does work, splitting a reward event on '|'.
 */
using UnityEngine;

public class PoserRewardAdManager : MonoBehaviour
{
	string placementId = "rewardedVideo";

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public static void Initialize()
    {
    }

    public void AppLovin_ShowRewardedVideo()
    {
    }

    void onAppLovinEventReceived(string ev)
    {
        if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            // An event with fewer than three parts, or with a non-numeric second part, makes the
            // reads that follow throw.
            string[] param = ev.Split('|');

            double quantity = double.Parse(param[1]);
            string label = param[2];
        }
    }

}
