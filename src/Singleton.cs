/// <summary>
/// 单例基类，第一次使用时创建
/// </summary>
public class Singleton<T> where T : new()
{
    private static T inst;

    public static T Inst
    {
        get
        {
            // Creates T on the first read of Inst; later reads return that same instance.
            if (inst == null)
            {
                inst = new T();
            }
            return inst;
        }
    }
}
