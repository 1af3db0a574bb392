/// <summary>
/// 数据模型，由DataManager统一初始化
/// </summary>
public abstract class Modle
{
    public abstract void Init();
}
