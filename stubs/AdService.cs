// Stand-in for the ad network's service that ZAdsMgr calls. Not a real ad network: nothing is shown,
// nothing is earned or paid. A rewarded video always plays to its end and says so; an interstitial only
// counts that it was shown.
using System;

public static class AdService
{
    /// <summary>How many interstitials have been shown.</summary>
    public static int interstitialsShown;

    public static bool IsRewardedVideoReady() => true;

    public static void ShowInterstitial() { interstitialsShown++; }

    /// <summary>Plays a rewarded video; onFinished(true) reports that it was watched to its end.</summary>
    public static void ShowRewardedVideo(Action<bool> onFinished) { onFinished(true); }
}
