/*
 * Startup scene script that exposes itself as Inst, registers with GameScene and boots the app. It
 * also wraps rewarded video ads. WatchAD stores the ad type and the success and fail handlers,
 * then shows the ad, but only when one is playable. VideoAdDone invokes the handlers that match
 * the result and then clears both, so each handler runs for a single ad only.
 */
using UnityEngine;

public class Script125 : GameScene
{
    public static Script125 Inst { get; private set; }

    /// <summary>
    /// 视频播放完毕
    /// </summary>
    public delegate void OnVideoComplete();
    /// <summary>
    /// 广告完成(成功，失败)
    /// </summary>
    private event OnVideoComplete OnVideoSuccess;
    private event OnVideoComplete OnVideoFail;

    private VideoType videoType;

    private void Awake()
    {
        Inst = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        RegGameScene(this);
        ApplicationLaunch();
    }

    /// <summary>
    /// 播放视频
    /// </summary>
    /// <param name="videoType">广告类型</param>
    public void WatchAD(VideoType videoType, OnVideoComplete success = null, OnVideoComplete fail = null)
    {
        // When no ad is playable, nothing is stored and neither handler is called.
        if (SDK_AD_Manager.Inst.IsVideoAdPlayable())
        {
            this.videoType = videoType;
            this.OnVideoSuccess += success;
            this.OnVideoFail += fail;
            SDK_AD_Manager.Inst.ShowVideoAd((int)videoType);
        }
    }

    public override void VideoAdDone(bool isSuccessfulView, bool isCallToActionClicked)
    {
        base.VideoAdDone(isSuccessfulView, isCallToActionClicked);
        if (isSuccessfulView)
        {
            OnVideoSuccess?.Invoke();
            switch (videoType)
            {
                default:
                    Debug.LogError($"未知广告类型：{videoType}");
                    break;
            }
        }
        else
        {
            OnVideoFail?.Invoke();
        }
        // Both events are cleared whatever the outcome, so handlers from this ad do not fire for
        // the next one.
        OnVideoSuccess = null;
        OnVideoFail = null;
    }

    private void ApplicationLaunch()
    {
        // SceneMgr is set up first because entering MenuState calls SceneMgr.LoadScene, which
        // needs the instance.
        SceneMgr.Init(gameObject);

        DataManager.Init();

        ApplicationManager.Instance.AppLaunch();

        ApplicationStatusManager.EnterStatus<MenuState>();
    }
}
