/*
 * Game mode window. FreePractice sets the play mode to Practice on the shared GameData,
 * PracticeTest opens PanelTestMode through MenuState, and back closes this window. OnInit also
 * looks up each button's "times" Text child.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelGameMode : UIWindowBase
{
    private Text practiceText;
    private Text testText;

    public override void OnInit()
    {
        base.OnInit();
        practiceText = GetObject("FreePractice").Find<Text>("times");
        testText = GetObject("PracticeTest").Find<Text>("times");
        AddOnClickListener("FreePractice", FreePractice);
        AddOnClickListener("PracticeTest", PracticeTest);
        AddOnClickListener("back", Back);
    }

    private void FreePractice()
    {
        Singleton<GameData>.Inst.SetPlayMode(PlayMode.Practice);
    }

    private void PracticeTest()
    {
        ApplicationStatusManager.GetStatus<MenuState>().OpenUI<PanelTestMode>();
    }

    private void Back()
    {
        ApplicationStatusManager.GetStatus<MenuState>().CloseUI(this);
    }
}
