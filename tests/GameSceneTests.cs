/*
 * Exercises GameScene through TestScene: stored settings, login streaks, scores, sign-in, timed
 * awards, reset checks, ads, the result panel, language and tips, shake and vibrate, the debug
 * panel and frame hooks. Tests share PlayerPrefs keys and the launched scene. Several tests
 * therefore write stored times straight into those keys to put them in the past rather than
 * waiting. Dispose destroys every TestScene after each test, while the scene from Game.Launch
 * stays.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

public class GameSceneTests : IDisposable
{
    public void Dispose()
    {
        // xUnit creates a new instance for each test and disposes it afterwards, so scenes from
        // one test never reach the next.
        foreach (TestScene scene in Object.FindObjectsOfType<TestScene>())
        {
            Object.DestroyImmediate(scene.gameObject);
        }
    }

    private static void StoreLogin(int continuous, int cumulative, DateTime lastLogin)
    {
        // The stored format is a JSON object with the two counts, then '#', then the last login
        // time as DateTime.ToString writes it.
        PlayerPrefs.SetString("PS", "{\"iContinuousLogin\":" + continuous + ",\"iCumulativeLogin\":" + cumulative + "}#" + lastLogin);
    }

    private static void StoreSignedYesterday(int? signedDays = null)
    {
        // Reads back the record already stored under this key. Moving its last sign-in to
        // yesterday lets the next GetSignIn treat today as a new day.
        GameScene.CSignInInfo info = JsonUtility.FromJson<GameScene.CSignInInfo>(PlayerPrefs.GetString("SI7"));
        info.LastSignInTime = DateTime.Now.AddDays(-1);
        // Null keeps the stored day count; a number replaces it, as the seven-day case below does.
        info.iSignedDays = signedDays ?? info.iSignedDays;
        PlayerPrefs.SetString("SI7", JsonUtility.ToJson(info));
    }

    private static Image NewImage()
    {
        return new GameObject("image").AddComponent<Image>();
    }

    [Fact]
    public void SettingsAreStoredAndMuteSurvivesAReload()
    {
        Game.Launch();
        // No frame runs after the component is added, so Start has not called RegGameScene yet and
        // every setter is expected to return false.
        TestScene unloaded = new GameObject("unloaded").AddComponent<TestScene>();
        Assert.False(unloaded.SetMute(true) || unloaded.SetVibrate(false) || unloaded.SetName("x") || unloaded.SetRoleIconIndex(1));
        Object.DestroyImmediate(unloaded.gameObject);

        TestScene scene = TestScene.Launch();
        Assert.True(scene.SetMute(true));
        Assert.True(SoundManger.Inst().GetMute());
        Assert.True(scene.SetVibrate(false) && scene.SetName("Learner#1") && scene.SetRoleIconIndex(2));
        Assert.False(scene.GetVibrateState());
        Assert.Contains("\"sName\":\"Learner#1\",\"iRoleIconIndex\":2", PlayerPrefs.GetString("PS"));

        // A second scene launched afterwards must read the stored mute, name and icon back.
        TestScene reloaded = TestScene.Launch();
        Assert.True(SoundManger.Inst().GetMute());
        Assert.True(reloaded.GetMute());
        // Turns sound and vibration back on so later tests do not start muted.
        reloaded.SetMute(false);
        reloaded.SetVibrate(true);
        Assert.Contains("\"sName\":\"Learner#1\"", PlayerPrefs.GetString("PS"));
    }

    [Fact]
    public void LoginStreakGrowsOnlyOnTheNextDay()
    {
        Game.Launch();
        // Streak 3 and total 5 with the last login yesterday: the next launch is expected to raise
        // both by one, giving (4, 6).
        StoreLogin(3, 5, DateTime.Now.AddDays(-1));
        Assert.True(Script125.Inst.IsFirstLoginToday());
        TestScene first = TestScene.Launch();
        Assert.Equal((4, 6), (first.continuousLogin, first.cumulativeLogin));
        Assert.False(first.IsFirstLoginToday());
        // A second launch on the same day must leave (4, 6) unchanged.
        TestScene second = TestScene.Launch();
        Assert.Equal((4, 6), (second.continuousLogin, second.cumulativeLogin));

        // A three-day gap resets the streak to 1, while the total still grows from 5 to 6.
        StoreLogin(3, 5, DateTime.Now.AddDays(-3));
        TestScene later = TestScene.Launch();
        Assert.Equal((1, 6), (later.continuousLogin, later.cumulativeLogin));
    }

    [Fact]
    public void CumulativeScoreAndPlayCountAddUpAndAreStored()
    {
        TestScene scene = TestScene.Launch();
        // Adding zero reads the current value, so the test holds whatever earlier tests left
        // stored.
        int score = scene.SetCumulativeScore(0);
        int count = scene.SetCumulativePlayCount();
        Assert.Equal(score + 15, scene.SetCumulativeScore(15));
        Assert.Equal(count + 1, scene.SetCumulativePlayCount());
        // Script125's instance must return the same total, so the score is shared across scene
        // objects.
        Assert.Equal(score + 15, Script125.Inst.SetCumulativeScore(0));
    }

    [Fact]
    public void SignInGivesOneAwardADayAndANewListAfterTheLast()
    {
        TestScene scene = TestScene.Launch();
        Assert.Equal(7, scene.GetSignIn().awardList.Count);
        // The first list is built for day 1. After seven signed days, a new list is asked for with
        // signedDays 8.
        Assert.Equal(1, scene.awardsListDays);
        int total = scene.GetSignInDaysTotal();
        Assert.Equal(1, scene.SignIn().num);
        Assert.Equal(total + 1, scene.GetSignInDaysTotal());
        // A second sign-in on the same day returns null.
        Assert.Null(scene.SignIn());

        StoreSignedYesterday();
        scene.GetSignIn();
        Assert.Equal(2, scene.SignIn().num);

        StoreSignedYesterday(7);
        Assert.Equal(0, scene.GetSignIn().iSignedDays);
        Assert.Equal(8, scene.awardsListDays);
    }

    [Fact]
    public void TimedAwardWaitsAFullCooldownFromFirstUse()
    {
        TestScene scene = TestScene.Launch();
        // With a 600-second cooldown, a claim right after launch fails, and the time left reads
        // between 599 and 600 seconds.
        scene.AwardCDTime(600);
        Assert.False(scene.ClaimCDTimeAward());
        Assert.InRange(scene.GetNextAwardCD().TotalSeconds, 599, 600);
        // Stores a start time 601 seconds ago in ticks, one second past the cooldown. After the
        // claim succeeds, a full 600 seconds are due again.
        PlayerPrefs.SetString("CDA", DateTime.Now.AddSeconds(-601).Ticks.ToString());
        Assert.True(scene.ClaimCDTimeAward());
        Assert.False(scene.ClaimCDTimeAward());
        Assert.InRange(scene.GetNextAwardCD().TotalSeconds, 599, 600);
    }

    [Fact]
    public void PauseTimeDecidesTheDailyAndWeeklyResets()
    {
        TestScene scene = TestScene.Launch();
        Player.Pause(true);
        Assert.False(scene.DailyUpdate());
        Assert.False(scene.WeeklyUpdate());
        // Right after the pause neither reset is due; moving the stored logout time back one day
        // triggers the daily reset, and seven days the weekly one.
        PlayerPrefs.SetString("LAST_LOGOUT_TIME", DateTime.Now.AddDays(-1).Ticks.ToString());
        Assert.True(scene.DailyUpdate());
        PlayerPrefs.SetString("LAST_LOGOUT_TIME", DateTime.Now.AddDays(-7).Ticks.ToString());
        Assert.True(scene.WeeklyUpdate());

        // Picks the single log line with this prefix, then parses the number after the second
        // marker, with its trailing unit character trimmed.
        string log = Game.Logs(scene.ZeroClockSpan).Single(l => l.StartsWith("距离零点更新还有"));
        double seconds = double.Parse(log.Substring(log.IndexOf("共计") + 2).TrimEnd('秒'));
        // The time to midnight, measured just after the log, must lie within one second below the
        // logged value.
        Assert.InRange((DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds, seconds - 1, seconds);
    }

    [Fact]
    public void RewardedAdCallsSuccessOnceAndBannerWaitsItsDelay()
    {
        Game.Launch();
        int views = Script125.Inst.GetWatchVideoADCount();
        int success = 0;
        int fail = 0;
        // default(VideoType) is the enum's zero value. Success is expected once, at once, and a
        // call without callbacks still adds to the view count.
        Script125.Inst.WatchAD(default(VideoType), () => success++, () => fail++);
        Assert.Equal((1, 0), (success, fail));
        Assert.Equal(views + 1, Script125.Inst.GetWatchVideoADCount());
        Script125.Inst.WatchAD(default(VideoType));
        Assert.Equal((1, 0), (success, fail));
        Assert.Equal(views + 2, Script125.Inst.GetWatchVideoADCount());

        // After DelayShowBanner(1), no banner load may happen in the first 45 frames, but one must
        // happen within ten more.
        Assert.DoesNotContain("SDK_AD_CSJ.LoadBannerAD", Game.Logs(() =>
        {
            Script125.Inst.DelayShowBanner(1);
            Game.Frames(45);
        }));
        Assert.Contains("SDK_AD_CSJ.LoadBannerAD", Game.Logs(() => Game.Frames(10)));
    }

    [Fact]
    public void ResultPanelShowsTheFramesAndClosesAfterItsSeconds()
    {
        Game.Launch();
        new GameObject("Canvas");
        CGameResultUI resultUI = new GameObject("result").AddComponent<CGameResultUI>();
        resultUI.m_rootObj = new GameObject("root");
        // The root starts inactive, so the assertion below shows that NotifyGameResult activates
        // it.
        resultUI.m_rootObj.SetActive(false);
        resultUI.leftHeadIcon = NewImage();
        resultUI.rightHeadIcon = NewImage();
        resultUI.leftHeadFrame = NewImage();
        resultUI.rightHeadFrame = NewImage();
        TestScene scene = TestScene.Launch(s =>
        {
            s.resultUI = resultUI;
            s.showResultSecond = 1;
        });

        Stopwatch watch = Stopwatch.StartNew();
        scene.NotifyGameResult(true, 1);
        Assert.True(resultUI.m_rootObj.activeInHierarchy);
        Assert.Equal("common_9", resultUI.leftHeadFrame.sprite.name);
        Assert.Equal("common_10", resultUI.rightHeadFrame.sprite.name);
        Assert.Equal(2, scene.GetRoomState());
        // Runs real-time frames for up to three seconds until the panel hides; with
        // showResultSecond 1 it must close between one and two seconds after the result.
        while (resultUI.m_rootObj.activeInHierarchy && watch.ElapsedMilliseconds < 3000)
        {
            Player.Frame();
            Thread.Sleep(10);
        }
        Assert.False(resultUI.m_rootObj.activeInHierarchy);
        Assert.InRange(watch.ElapsedMilliseconds, 1000, 2000);
    }

    [Fact]
    public void LanguageTextsImagesAndTipsFollowTheScene()
    {
        Game.Launch();
        Text title = new GameObject("title").AddComponent<Text>();
        Image flag = NewImage();
        TestScene scene = TestScene.Launch(s =>
        {
            s.langType = GameScene.LanguageType.English;
            // English is chosen, so the label must get eng and the image engSpriteName. text()
            // returns an unknown key unchanged.
            s.languageTexts = new[] { new GameScene.SLangText { key = "start", chi = "开始", eng = "Start", text = new[] { title } } };
            s.languageImgs = new[] { new GameScene.SLangImg { key = "flag", chiSpriteName = "common_9", engSpriteName = "common_10", img = flag } };
            s.WinTips = new[] { "win" };
            s.LoseTips = new string[0];
            s.CommonTips = new[] { "common" };
        });
        Assert.Equal("Start", title.text);
        Assert.Equal("Start", scene.text("start"));
        Assert.Equal("unknown", scene.text("unknown"));
        Assert.Equal("common_10", flag.sprite.name);

        Assert.Equal("win", scene.GetTipsString(GameScene.ETIPS_TYPE.WIN, false));
        // Without the false argument, 100 draws are expected to mix common tips with win tips.
        // Passing false gives only win tips, and an empty string when LoseTips is empty.
        Assert.Equal(new[] { "common", "win" }, Enumerable.Range(0, 100).Select(i => scene.GetTipsString(GameScene.ETIPS_TYPE.WIN)).Distinct().OrderBy(t => t));
        Assert.Equal("", scene.GetTipsString(GameScene.ETIPS_TYPE.LOSE, false));
    }

    [Fact]
    public void ShakeMovesTheObjectBrieflyAndVibrateReachesAndroid()
    {
        TestScene scene = TestScene.Launch();
        Vector3 origin = scene.transform.localPosition;
        // The shake moves the scene's own transform by at most 0.02 on x and y, and 20 more frames
        // must bring it back exactly to origin.
        scene.ShakeCam(2);
        bool moved = false;
        for (int i = 0; i < 10; i++)
        {
            Player.Frame();
            Vector3 position = scene.transform.localPosition;
            Assert.InRange(position.x - origin.x, -0.02f, 0.02f);
            Assert.InRange(position.y - origin.y, -0.02f, 0.02f);
            moved |= position.x != origin.x;
        }
        Assert.True(moved);
        Game.Frames(20);
        Assert.Equal(origin, scene.transform.localPosition);

        scene.SetVibrate(true);
        // With vibration on, the call is expected to log a 1000 vibrate even though 2000 is
        // passed; with it off, nothing is logged. It ends switched on for other tests.
        Assert.Contains("getSystemService.vibrate(1000)", Game.Logs(() => scene.Vibrate(2000)));
        scene.SetVibrate(false);
        Assert.Empty(Game.Logs(() => scene.Vibrate(2000)));
        scene.SetVibrate(true);
    }

    [Fact]
    public void ErrorLogsShowTheDebugPanelInRed()
    {
        Game.Launch();
        Debug.LogError("brake failure");
        // Errors are expected to show the panel under the first UI camera's pop-up layer, with the
        // text wrapped in a red color tag; plain logs are appended without one.
        Transform panel = UIManager.UILayerManager.UICameraList[0].m_PopUpLayerParent.Find("PanelDebug");
        Text text = panel.Find<Text>("Scroll View/Viewport/debugText");
        Assert.True(panel.gameObject.activeInHierarchy);
        Assert.EndsWith("<color=red>brake failure\n</color>", text.text);
        Debug.Log("engine on");
        Assert.EndsWith("engine on\n", text.text);
    }

    [Fact]
    public void FrameHooksAreCalledEachFrame()
    {
        Game.Launch();
        int[] calls = new int[3];
        ApplicationCallBack update = () => calls[0]++;
        ApplicationCallBack fixedUpdate = () => calls[1]++;
        ApplicationCallBack lateUpdate = () => calls[2]++;
        ApplicationManager.s_Update += update;
        ApplicationManager.s_FixedUpdate += fixedUpdate;
        ApplicationManager.s_LateUpdate += lateUpdate;
        Game.Frames(3);
        ApplicationManager.s_Update -= update;
        ApplicationManager.s_FixedUpdate -= fixedUpdate;
        ApplicationManager.s_LateUpdate -= lateUpdate;
        // Each hook, fixed update included, must have run once per frame over three frames.
        Assert.Equal(new[] { 3, 3, 3 }, calls);
    }
}
