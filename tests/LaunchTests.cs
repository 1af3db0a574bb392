/*
 * Checks the start-up flow after Game.Launch: the menu scene and panel, the car-type and mode
 * buttons that write Singleton<GameData>.Inst.gameMode, and SceneMgr loading behind a loading
 * panel. Buttons are found by their object names through Game.Click, which also runs two frames
 * after each click.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class LaunchTests
{
    [Fact]
    public void LaunchShowsTheMenuSceneAndPanel()
    {
        Game.Launch();
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
        Assert.Equal("menu", SceneMgr.s_strLoadedSceneName);
        Assert.Null(Object.FindObjectOfType<PanelLoading>());
        Assert.NotNull(Object.FindObjectOfType<PanelMenu>());
    }

    [Fact]
    public void CarButtonsRecordTheCarTypeAndOpenTheModePanel()
    {
        Game.Launch();
        foreach (CarType car in new[] { CarType.MT, CarType.AT })
        {
            Game.Click(car.ToString());
            Assert.Equal(car, Singleton<GameData>.Inst.gameMode.carType);
            Assert.NotNull(Object.FindObjectOfType<PanelGameMode>());
            // Back must close the mode panel before the next car type is tried.
            Game.Click("back");
            Assert.Null(Object.FindObjectOfType<PanelGameMode>());
        }
    }

    [Fact]
    public void ModeButtonsRecordThePlayModeAndCloseTheirPanels()
    {
        Game.Launch();
        Game.Click("AT");
        Game.Click("PracticeTest");
        Game.Click("Test");
        Assert.Equal(PlayMode.Test, Singleton<GameData>.Inst.gameMode.playMode);
        Game.Click("close");
        Assert.Null(Object.FindObjectOfType<PanelTestMode>());
        Game.Click("FreePractice");
        Assert.Equal(PlayMode.Practice, Singleton<GameData>.Inst.gameMode.playMode);
        Game.Click("back");
        Assert.Null(Object.FindObjectOfType<PanelGameMode>());
        Assert.NotNull(Object.FindObjectOfType<PanelMenu>());
    }

    [Fact]
    public void SceneMgrLoadsBehindTheLoadingPanelAndGoesBack()
    {
        Game.Launch();
        int loaded = 0;
        int dropped = 0;
        SceneMgr.LoadScene("level", () => loaded++);
        // A load requested while another is running must call its callback at once and load
        // nothing.
        SceneMgr.LoadScene("other", () => dropped++);
        Assert.Equal(1, dropped);
        PanelLoading panel = Object.FindObjectOfType<PanelLoading>();
        List<string> rates = new List<string>();
        // Reads the progress text once per frame until the panel is destroyed. The expected
        // readings rise by 25 per frame from 0 to 75, and the panel is gone before a fifth.
        for (int frame = 0; panel && frame < 20; frame++)
        {
            rates.Add(panel.GetText("rate").text);
            Player.Frame();
        }
        Assert.Equal(new[] { "正在加载中，0%...", "正在加载中，25%...", "正在加载中，50%...", "正在加载中，75%..." }, rates);
        Assert.Equal(1, loaded);
        Assert.Equal("level", SceneMgr.s_strLoadedSceneName);
        Assert.Equal("level", SceneManager.GetActiveScene().name);

        // Asking for the scene already loaded is also dropped, with no loading panel shown.
        SceneMgr.LoadScene("level", () => dropped++);
        Assert.Equal(2, dropped);
        Assert.Null(Object.FindObjectOfType<PanelLoading>());

        // Going back must reach the menu without calling the level's callback again.
        SceneMgr.LoadPreScene();
        Game.Frames(10);
        Assert.Equal("menu", SceneMgr.s_strLoadedSceneName);
        Assert.Equal(1, loaded);
    }
}
