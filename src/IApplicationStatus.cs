/// <summary>
/// 应用状态基类，状态内的界面通过UIManager打开和关闭
/// </summary>
public abstract class IApplicationStatus
{
    public virtual void OnCreate()
    {
    }

    /// <summary>
    /// ApplicationStatusManager.EnterStatus calls this with no arguments, so objs is empty there.
    /// </summary>
    public virtual void OnEnterStatus(params object[] objs)
    {
    }

    public virtual void OnExitStatus()
    {
    }

    public T OpenUI<T>() where T : UIWindowBase
    {
        // Each call makes a new window from the prefab, even if one of that type is already open.
        return UIManager.OpenUIWindow<T>();
    }

    public void CloseUI(UIWindowBase window)
    {
        UIManager.CloseUIWindow(window);
    }
}
