/*
 * Wraps a single ad SDK backend in a lazily created singleton and forwards splash, rewarded video,
 * full-screen video, interstitial and banner calls to it. The constructor builds the backend
 * through CreateSdkAd and fetches the GameScene component from the object tagged "GameScene". Most
 * forwarding methods use null-conditional calls, so they do nothing when no backend exists.
 */
using System;
using UnityEngine;


public class SDK_AD_Manager
{
    private static SDK_AD_Manager self;
    private SDK_AD_Base sdk = null;

    public GameScene gameSceneInst;
    public static SDK_AD_Manager Inst
    {
        get
        {
            // Built on first access, and the constructor looks up the object tagged "GameScene",
            // so first access must come after that object exists in the scene.
            if (self == null)
            {
                self = new SDK_AD_Manager();
            }

            return self;
        }
    }

    public SDK_AD_Manager()
    {
        if (null == sdk)
        {
            sdk = CreateSdkAd();
        }
        gameSceneInst = GameObject.FindWithTag("GameScene").GetComponent<GameScene>();
    }

    /// <summary>
    /// 创建SDK
    /// </summary>
    public static SDK_AD_Base CreateSdkAd()
    {
        Debug.LogError("创建SDK");
        // Always returns an SDK_AD_CSJ, so sdk is non-null after construction.
        return new SDK_AD_CSJ();
    }

    public void Init()
    {
        sdk?.Init();
    }

    public void Destroy()
    {
        sdk?.Destroy();
    }

    #region 开屏广告

    public void LoadSplashAd()
    {
        sdk?.LoadSplashAd();
    }

    #endregion

    #region 激励视频

    public void SetVideoReward(Boolean beRewarded)
    {
        sdk?.SetVideoReward(beRewarded);
    }

    /// <summary>
    /// 加载激励视频
    /// </summary>
    public void LoadVideoAd()
    {
        sdk?.LoadVideoAd();
    }

    /// <summary>
    /// 激励视频是否加载成功
    /// </summary>
    public Boolean IsVideoAdPlayable()
    {
        // With no backend, a video counts as playable, and ShowVideoAd then grants the reward
        // directly.
        if (null == sdk)
        {
            return true;
        }

        return sdk.IsVideoAdPlayable();
    }

    public void ShowVideoAd(int videoAdUnit = -1)//视频广告
    {
        if (null == sdk)
        {
            // Without a backend, reports a successful view with call-to-action clicked straight to
            // the scene.
            gameSceneInst.VideoAdDone(true, true);
            return;
            
        }
        sdk?.ShowVideoAd(-1);
    }

    public void VideoAdDone(Boolean isSuccessfulView, Boolean isCallToActionClicked)
    {
        sdk?.VideoAdDone(isSuccessfulView, isCallToActionClicked);
    }

    #endregion

    #region 全屏视频

    public void ShowFullScreenVideoAd()
    {
        sdk?.ShowFullScreenVideoAd();
    }

    public void LoadFullScreenVideoAd()
    {
        sdk?.LoadFullScreenVideoAd();
    }

    #endregion

    #region 插屏

    public void LoadInterstitialAd()
    {
        sdk?.LoadInterstitialAd();
    }

    public void ShowInterstitialAd(int interAdUnit = -1)//插屏广告
    {
        sdk?.ShowInterstitialAd(-1);
    }

    public void LoadBannerAD()
    {
        sdk?.LoadBannerAD();
    }

    public void ShowBannerAD()
    {
        sdk?.ShowBannerAD();
    }

    public void SetBannerShow(Boolean bShow)
    {
        sdk?.SetBannerShow(bShow);
    }

    #endregion
    public int GetBannerAdHeight()
    {
        return sdk.GetBannerAdHeight();
    }

    public int GetBannerAdWidth()
    {
        return sdk.GetBannerAdWidth();
    }

    public void SetPosition(int x, int y)
    {
        sdk?.SetPosition(x, y);
    }

    /// <summary>
    /// This class is not a MonoBehaviour, so some component must pass Unity's pause event in here.
    /// </summary>
    public void OnApplicationPause(Boolean pauseStatus)
    {
        sdk?.OnApplicationPause(pauseStatus);
    }

}
