/*
 * Test mode window. On init it gathers every TestModeItem under "items" and calls OnInit on each
 * so their buttons respond. Close shuts the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelTestMode : UIWindowBase
{
    private TestModeItem[] modeItems;
    public override void OnInit()
    {
        base.OnInit();
        AddOnClickListener("close", Btn_Close);
        modeItems = GetObject("items").GetComponentsInChildren<TestModeItem>();
        foreach(var e in modeItems)
        {
            e.OnInit();
        }
    }
    
    private void Btn_Close()
    {
        ApplicationStatusManager.GetStatus<MenuState>().CloseUI(this);
    }
}
