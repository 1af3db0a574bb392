/// <summary>
/// 资源路径，启动时初始化
/// </summary>
public class ResPath
{
    public static void Init()
    {
    }
}

/// <summary>
/// 计时器，启动时初始化
/// </summary>
public class Timer
{
    public static void Init()
    {
    }
}

/// <summary>
/// 输入管理，启动时初始化
/// </summary>
public class InputManager
{
    public static void Init()
    {
    }
}
