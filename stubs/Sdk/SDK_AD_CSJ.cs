// Stand-in for the ad SDK: no ad network is reached. A loaded rewarded video is watched to its end at
// once and rewarded; banner, interstitial and full-screen calls are only logged.
using UnityEngine;

public class SDK_AD_CSJ : SDK_AD_Base
{
    private bool videoLoaded;

    public override void Init()
    {
        LoadVideoAd();
    }

    public override void Destroy()
    {
        Debug.Log("SDK_AD_CSJ.Destroy");
    }

    public override void OnApplicationPause(bool pauseStatus)
    {
    }

    public override void LoadSplashAd()
    {
        Debug.Log("SDK_AD_CSJ.LoadSplashAd");
    }

    public override void LoadVideoAd()
    {
        videoLoaded = true;
    }

    public override bool IsVideoAdPlayable()
    {
        return videoLoaded;
    }

    /// <summary>
    /// The next video is loaded once this one has been watched, as the SDK does.
    /// </summary>
    public override void ShowVideoAd(int slot = -1)
    {
        if (!videoLoaded)
        {
            return;
        }
        videoLoaded = false;
        SetVideoReward(true);
        VideoAdDone(true, false);
        LoadVideoAd();
    }

    public override void ShowFullScreenVideoAd()
    {
        Debug.Log("SDK_AD_CSJ.ShowFullScreenVideoAd");
    }

    public override void LoadFullScreenVideoAd()
    {
        Debug.Log("SDK_AD_CSJ.LoadFullScreenVideoAd");
    }

    public override void LoadInterstitialAd()
    {
        Debug.Log("SDK_AD_CSJ.LoadInterstitialAd");
    }

    public override void ShowInterstitialAd(int slot = -1)
    {
        Debug.Log("SDK_AD_CSJ.ShowInterstitialAd");
    }

    public override void LoadBannerAD()
    {
        Debug.Log("SDK_AD_CSJ.LoadBannerAD");
    }

    public override void ShowBannerAD()
    {
        Debug.Log("SDK_AD_CSJ.ShowBannerAD");
    }

    public override void SetBannerShow(bool bShow)
    {
        Debug.Log("SDK_AD_CSJ.SetBannerShow(" + bShow + ")");
    }

    public override int GetBannerAdHeight()
    {
        return 0;
    }

    public override int GetBannerAdWidth()
    {
        return 0;
    }

    public override void SetPosition(int x, int y)
    {
        Debug.Log("SDK_AD_CSJ.SetPosition(" + x + ", " + y + ")");
    }
}
