// Stand-in for the ad controller: there is no ad network, so no ad is ever shown and no reward
// video is available.
using UnityEngine;

public class adController
{
    public static adController current = new adController();

    public bool timeCheckForIncentivized = true;

    public void showAd()
    {
        Debug.Log("Ads: no ad network, no ad shown");
    }

    public void onGameStart()
    {
        Debug.Log("Ads: no ad network, no start ad shown");
    }

    public bool isIncentivizedAvailable() => false;
}
