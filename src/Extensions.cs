using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 常用方法拓展
/// </summary>
public static class Extensions
{
    /// <summary>
    /// 针对 IEnumerable数组类型的筛选方法
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="V"></typeparam>
    /// <param name="source"></param>
    /// <param name="keySelector"></param>
    /// <returns></returns>
    public static IEnumerable<T> Distinct<T, V>(this IEnumerable<T> source, Func<T, V> keySelector)
    {
        // Items count as duplicates when keySelector gives equal keys; the first item met for each
        // key is kept.
        return source.Distinct(new CommonEqualityComparer<T, V>(keySelector));
    }
    
    /// <summary>
    /// 针对 IEnumerable数组类型的筛选方法
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="V"></typeparam>
    /// <param name="source"></param>
    /// <param name="keySelector"></param>
    /// <param name="comparer"></param>
    /// <returns></returns>
    public static IEnumerable<T> Distinct<T, V>(this IEnumerable<T> source, Func<T, V> keySelector,
        IEqualityComparer<V> comparer)
    {
        // comparer decides key equality, e.g. StringComparer.OrdinalIgnoreCase treats keys "A" and
        // "a" as the same.
        return source.Distinct(new CommonEqualityComparer<T, V>(keySelector, comparer));
    }

    /// <summary>
    ///     对字典集合获取数据方法的拓展
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TValue"></typeparam>
    /// <param name="dic"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static TValue TryGet<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key)
    {
        TValue o;
        // A missing key logs an error and returns default(TValue), 0 or null, instead of throwing;
        // a null key still throws.
        if (!dic.TryGetValue(key, out o))
            Debug.LogError(string.Format("{0}字典中没有找到Key值:{1}", dic.ToString(), key));
        return o;
    }
    
    /// <summary>
    /// List打印扩展
    /// </summary>
    /// <param name="list"></param>
    /// <typeparam name="T"></typeparam>
    public static void Log<T>(this List<T> list)
    {
        string val = "";
        // Each element is followed by a space; a null element throws at ToString, and
        // list.ToString() prints the type name, not the contents.
        list.ForEach(s =>
        {
            val += s.ToString();
            val += " ";
        });
        Debug.Log(list.ToString() + "所有元素:" + val);
    }
    /// <summary>
    /// Array打印扩展
    /// </summary>
    /// <param name="array"></param>
    /// <typeparam name="T"></typeparam>
    public static void Log<T>(this T[] array)
    {
        string val = "";
        // Same as the List version: a null element throws, and the array prints as its type name.
        Array.ForEach(array, s =>
        {
            val += s.ToString();
            val += " ";
        });
        Debug.Log(array.ToString() + "所有元素:" + val);
    }
    /// <summary>
    /// 获取List最后一个元素扩展方法
    /// </summary>
    /// <param name="list"></param>
    /// <typeparam name="T"></typeparam>
    public static T GetLast<T>(this List<T> list , bool isLog  = true)
    {
        // Null and empty both return default(T), so a returned default cannot be told apart from a
        // stored one; null logs an error, empty only a plain log.
        if (list == null)
        {            
            if (isLog)
            {
                Debug.LogError(typeof(List<T>).ToString() + " 没有初始化！！");
            }
            return default(T);
        }
        if (list.Count == 0)
        {
            if (isLog)
            {
                Debug.Log(list.ToString() + " 元素为空！！");
            }
            return default(T);
        }
        return list[list.Count - 1];
    }
}

/// <summary>
/// 一个通用的比较器
/// </summary>
/// <typeparam name="T"></typeparam>
/// <typeparam name="V"></typeparam>
public class CommonEqualityComparer<T, V> : IEqualityComparer<T>
{
    private readonly Func<T, V> keySelector;
    
    /// <summary>
    /// 带一个V类元素的比较器
    /// </summary>
    /// <param name="keySelector"></param>
    /// <param name="comparer"></param>
    public CommonEqualityComparer(Func<T, V> keySelector, IEqualityComparer<V> comparer)
    {
        this.keySelector = keySelector;
        this.comparer = comparer;
    }

    /// <summary>
    /// 不带一个V类元素的比较器
    /// </summary>
    /// <param name="keySelector"></param>
    public CommonEqualityComparer(Func<T, V> keySelector) : this(keySelector, EqualityComparer<V>.Default)
    {
    }
    
    private readonly IEqualityComparer<V> comparer;

    /// <summary>
    /// 判断是否相等的方法
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public bool Equals(T x, T y)
    {
        // keySelector runs on every call; Equals and GetHashCode must use the same key and
        // comparer or hashed lookups break.
        return comparer.Equals(keySelector(x), keySelector(y));
    }
    
    /// <summary>
    /// 返回一个int 类型的数据
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public int GetHashCode(T obj)
    {
        return comparer.GetHashCode(keySelector(obj));
    }
}
