/*
 * Test helpers that stand in for the host. Launch builds the first scene once per process, then
 * runs ten frames. Frames calls Player.Frame the given number of times. Click invokes a button
 * found by object name, and Logs collects every message logged while an action runs. The static
 * flag and the scene it builds last across tests, which is why the assembly turns off parallel
 * test runs. TestScene subclasses GameScene so tests can reach its protected checks and record the
 * login and award hooks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the host's part: builds the first scene once, as the example does, and runs frames.
/// </summary>
static class Game
{
    /// <summary>
    /// Set only after the launch frames have run, so every later call returns at once and reuses
    /// the same scene.
    /// </summary>
    private static bool launched;

    public static void Launch()
    {
        if (launched)
        {
            return;
        }
        SceneManager.LoadScene("launch");
        GameObject gameScene = new GameObject("GameScene");
        gameScene.tag = "GameScene";
        gameScene.AddComponent<ApplicationManager>().isLogError = true;
        gameScene.AddComponent<Script125>();
        Frames(10);
        launched = true;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Player.Frame();
        }
    }

    public static void Click(string buttonName)
    {
        // First throws if no button has that name, which fails the test. The two frames after the
        // click let any panel it opens or closes update.
        Object.FindObjectsOfType<Button>().First(b => b.gameObject.name == buttonName).onClick.Invoke();
        Frames(2);
    }

    public static List<string> Logs(Action action)
    {
        List<string> logs = new List<string>();
        Application.LogCallback add = (message, stackTrace, type) => logs.Add(message);
        Application.logMessageReceived += add;
        try
        {
            action();
        }
        finally
        {
            // Removing the handler in finally stops a failing action from leaving it attached to
            // later tests' logs.
            Application.logMessageReceived -= add;
        }
        return logs;
    }
}

/// <summary>
/// A game's own scene class, as Script125 is, built the way a game builds its scene.
/// </summary>
class TestScene : GameScene
{
    public int continuousLogin;
    public int cumulativeLogin;
    public int awardsListDays;

    /// <summary>
    /// The setup callback runs before the frame, so fields it sets are already in place when Start
    /// calls RegGameScene.
    /// </summary>
    public static TestScene Launch(Action<TestScene> setup = null)
    {
        Game.Launch();
        GameObject go = new GameObject("TestScene");
        go.tag = "GameScene";
        TestScene scene = go.AddComponent<TestScene>();
        setup?.Invoke(scene);
        Player.Frame();
        return scene;
    }

    private void Start()
    {
        RegGameScene(this);
    }

    public override void GetLoginDayData(int iContinuousLogin, int iCumulativeLogin)
    {
        continuousLogin = iContinuousLogin;
        cumulativeLogin = iCumulativeLogin;
    }

    protected override List<CSignInAward> CreateAwardsList(int signedDays)
    {
        awardsListDays = signedDays;
        // Always seven awards numbered 1 to 7, so a test can tell which day's award SignIn
        // returned from its num.
        return Enumerable.Range(1, 7).Select(i => new CSignInAward { num = i }).ToList();
    }

    public void AwardCDTime(uint cdSecond)
    {
        SetAwardCDTime(cdSecond);
    }

    public bool DailyUpdate()
    {
        return CheckDailyUpdate();
    }

    public bool WeeklyUpdate()
    {
        return CheckWeeklyUpdate();
    }

    public void ZeroClockSpan()
    {
        CheckZeroClockSpan();
    }
}
