/// <summary>
/// 对象池中对象的回调
/// </summary>
public interface IHeapObjectInterface
{
    /// <summary>
    /// 新建时
    /// </summary>
    void OnInit();

    /// <summary>
    /// 从池中取出时
    /// </summary>
    void OnPup();

    /// <summary>
    /// 放回池中时
    /// </summary>
    void OnPush();
}
