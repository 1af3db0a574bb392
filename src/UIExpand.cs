/*
 * Finds a child by slash path, such as "a/b", and returns its T component; a missing path leaves
 * Find with null, so GetComponent throws.
 */
using UnityEngine;

/// <summary>
/// 按路径查找子物体上的组件
/// </summary>
public static class UIExpand
{
    public static T Find<T>(this GameObject go, string path)
    {
        return go.transform.Find<T>(path);
    }

    public static T Find<T>(this Transform transform, string path)
    {
        return transform.Find(path).GetComponent<T>();
    }
}
