/*
 * Value wrappers that cache one saved preference under a string key. Reads come from the cached
 * copy, and every write goes both to the cache and to storage. LocalInt uses PlayerPrefs and can
 * notify a callback on writes; LocalBool and LocalDateTime go through SPlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using static UnityEngine.JsonUtility;
using System;

/// <summary>
/// 本地记录的数据结构 int
/// </summary>
public struct LocalInt
{
    /// <summary>
    /// 数据本地索引
    /// </summary>
    private string index;

    /// <summary>
    /// 本地数据值
    /// </summary>
    private int data;

    public Action<int> action;
    //访问器 get & set 获取添加本地缓存

    public LocalInt(string index, Action<int> action = null)
    {
        this.action = action;
        this.index = index;
        // PlayerPrefs.GetInt returns 0 when the key has never been saved.
        data = UnityEngine.PlayerPrefs.GetInt(index);
    }

    public LocalInt(string index, int defaultValue, Action<int> action = null)
    {
        this.action = action;
        this.index = index;
        data = PlayerPrefs.GetInt(index, defaultValue);
    }

    /// <summary>
    /// Because these are structs, each copy has its own cache, so a write through one copy is not
    /// seen by another copy's getter.
    /// </summary>
    public int Data
    {
        get
        {
            return this.data;
        }
        set
        {
            data = value;
            PlayerPrefs.SetInt(index, data);
            // Fires after the save with the new value on every set, even when it equals the old
            // one.
            action?.Invoke(data);
        }
    }
}

/// <summary>
/// 本地记录的数据结构 bool
/// </summary>
public struct LocalBool
{
    /// <summary>
    /// 数据本地索引
    /// </summary>
    private string index;

    /// <summary>
    /// 本地数据值
    /// </summary>
    private bool data;

    public LocalBool(string index, bool defaultValue)
    {
        this.index = index;
        data = SPlayerPrefs.GetBool(index, defaultValue);
    }

    public LocalBool(string index)
    {
        this.index = index;
        data = SPlayerPrefs.GetBool(index);
    }


    public bool Data
    {
        get
        {
            return this.data;
        }
        set
        {
            data = value;
            SPlayerPrefs.SetBool(index, data);
        }
    }
}

public struct LocalDateTime
{
    private string index;
    private DateTime data;

    public LocalDateTime(string index)
    {
        this.index = index;
        data = SPlayerPrefs.GetDateTime(index);
    }

    public LocalDateTime(string index, DateTime defaultValue)
    {
        this.index = index;
        data = SPlayerPrefs.GetDateTime(index, defaultValue);
    }

    /// <summary>
    /// The argument order tells this apart from the default-value constructor. The field is
    /// assigned first because a struct constructor must set all fields before using a property. The
    /// Data setter then saves the time immediately.
    /// </summary>
    public LocalDateTime(DateTime time, string index)
    {
        this.index = index;
        data = time;
        Data = time;
    }

    public DateTime Data
    {
        get { return data; }
        set
        {
            data = value;
            SPlayerPrefs.SetDateTime(index, data);
        }
    }
}
