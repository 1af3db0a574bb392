/*
 * Keeps one static stack of reusable objects per type T. Pop reuses a pushed object or creates a
 * new one. Objects implementing IHeapObjectInterface get OnInit only when created, OnPup on every
 * Pop and OnPush on every Push. The non-generic wrapper pools string-keyed dictionaries.
 */
using System.Collections.Generic;

public class HeapObjectPool
{
    public static Dictionary<string, object> GetSODict()
    {
        return HeapObjectPool<Dictionary<string, object>>.Pop();
    }

    public static void PutSODict(Dictionary<string, object> dict)
    {
        // The dictionary is cleared before pooling so the next GetSODict caller receives an empty
        // one.
        dict.Clear();
        HeapObjectPool<Dictionary<string, object>>.Push(dict);
    }
}

public static class HeapObjectPool<T> where T : new()
{
    private static Stack<T> pool = new Stack<T>();

    public static int GetCount()
    {
        return pool.Count;
    }

    public static T Pop()
    {
        T res;
        IHeapObjectInterface iPool;
        if (GetCount() > 0)
        {
            res = pool.Pop();
            iPool = res as IHeapObjectInterface;
        }
        else
        {
            res = new T();
            iPool = res as IHeapObjectInterface;
            if (iPool != null)
                iPool.OnInit();
        }
        if (iPool != null)
            iPool.OnPup();
        return res;
    }

    public static void Push(T obj)
    {
        var iPool = obj as IHeapObjectInterface;
        if (iPool != null) iPool.OnPush();
        pool.Push(obj);
    }
}
