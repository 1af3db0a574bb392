/*
 * Defines the abstract surface that each ad SDK adapter implements: loading and showing splash,
 * rewarded video, full-screen video, interstitial and banner ads, plus banner size and position.
 * The base keeps the reward and click flags, and reports a finished video to
 * SDK_AD_Manager.Inst.gameSceneInst.
 */
using UnityEngine;

public abstract class SDK_AD_Base
{
    public bool justPlayVideo = true;
	protected bool bSuccessfulView  = false;
	protected bool bCallToActionClicked  = false;

    #region 广告接口
    public abstract void Init();

    public abstract void Destroy();
    
    public abstract void OnApplicationPause(bool pauseStatus);

    public abstract void LoadSplashAd();
    
    public abstract void LoadVideoAd();

    public abstract bool IsVideoAdPlayable();

    public abstract void ShowVideoAd(int slot = -1);

    public abstract void ShowFullScreenVideoAd();

    public abstract void LoadFullScreenVideoAd();
    
    public abstract void LoadInterstitialAd();

    public abstract void ShowInterstitialAd( int slot = -1);
    
    public abstract void LoadBannerAD();

    public abstract void ShowBannerAD();
    
    public abstract void SetBannerShow(bool bShow);

    public abstract int GetBannerAdHeight();

    public abstract int GetBannerAdWidth();

    public abstract void SetPosition(int x, int y);

    public void SetVideoReward(bool beRewarded)
	{
		bSuccessfulView = beRewarded;
	}
	
	public virtual void VideoAdDone(bool isSuccessfulView, bool isCallToActionClicked)
	{
        // Passes the stored fields, not its own arguments, so SetVideoReward must run first for
        // the reward result to be reported.
        SDK_AD_Manager.Inst.gameSceneInst.VideoAdDone(bSuccessfulView, bCallToActionClicked);
	}
    #endregion
}
