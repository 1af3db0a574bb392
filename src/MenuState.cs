/// <summary>
/// Menu application state that, on entry, opens the PanelMenu window and then loads the scene named
/// "menu" through SceneMgr.
/// </summary>
public class MenuState : IApplicationStatus
{
    public override void OnCreate()
    {
        base.OnCreate();
    }

    public override void OnEnterStatus(params object[] objs)
    {
        base.OnEnterStatus(objs);
        this.OpenUI<PanelMenu>();
        
        SceneMgr.LoadScene("menu");
    }

    public override void OnExitStatus()
    {
        base.OnExitStatus();
    }
}
