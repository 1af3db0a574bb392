/*
 * First menu window. Choosing MT or AT stores that car type on the shared GameData and then opens
 * PanelGameMode through MenuState, so the type is set before the next window appears.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelMenu : UIWindowBase
{
    public override void OnInit()
    {
        base.OnInit();
        AddOnClickListener("MT", MT);
        AddOnClickListener("AT", AT);
    }
    void MT()
    {
        Singleton<GameData>.Inst.SetCarType(CarType.MT);
        ChangePanel();
    }

    void AT()
    {
        Singleton<GameData>.Inst.SetCarType(CarType.AT);
        ChangePanel();
    }

    void ChangePanel()
    {
        ApplicationStatusManager.GetStatus<MenuState>().OpenUI<PanelGameMode>();
    }
}
