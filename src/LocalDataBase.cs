using UnityEngine;

/// <summary>
/// 服务器下载数据的信息
/// </summary>
public class LocalDataBase<T> : ScriptableObject
{
    /// <summary>
    /// Subclass with a concrete T to create assets holding the array.
    /// </summary>
    public T[] data;
}
