/// <summary>
/// 车型
/// </summary>
public enum CarType
{
    MT,
    AT
}

/// <summary>
/// 游戏模式
/// </summary>
public enum PlayMode
{
    Practice,
    Test
}

/// <summary>
/// 当前选择的车型和模式
/// </summary>
public struct GameModeData
{
    public CarType carType;
    public PlayMode playMode;
}
