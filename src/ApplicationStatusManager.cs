using System;
using System.Collections.Generic;

/// <summary>
/// 应用状态管理，同一时间只有一个当前状态
/// </summary>
public class ApplicationStatusManager
{
    private static Dictionary<Type, IApplicationStatus> statusDict = new Dictionary<Type, IApplicationStatus>();
    private static IApplicationStatus curStatus;

    public static void Init()
    {
        statusDict.Clear();
        curStatus = null;
    }

    /// <summary>
    /// Leaves the current status, then enters T.
    /// </summary>
    public static void EnterStatus<T>() where T : IApplicationStatus, new()
    {
        curStatus?.OnExitStatus();
        curStatus = GetStatus<T>();
        curStatus.OnEnterStatus();
    }

    /// <summary>
    /// A status is created, with OnCreate, on first use.
    /// </summary>
    public static T GetStatus<T>() where T : IApplicationStatus, new()
    {
        IApplicationStatus status;
        if (!statusDict.TryGetValue(typeof(T), out status))
        {
            status = new T();
            statusDict.Add(typeof(T), status);
            status.OnCreate();
        }
        return (T)status;
    }
}
