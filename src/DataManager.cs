/*
 * Registry of model objects keyed by their type name. Registered models are initialized together
 * by Init.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 所有数据的管理器
/// </summary>
public class DataManager
{
    private static Dictionary<string, Modle> modles = new Dictionary<string, Modle>();

    public static void Init()
    {
        LoadData();
    }

    private static void LoadData()
    {
        foreach (var item in modles.Values)
        {
            item.Init();
        }
    }

    public static void AddModle<T>(T t) where T : Modle
    {
        // The key is the generic argument's name, not the runtime type. Registering the same name
        // twice throws from Dictionary.Add.
        modles.Add(typeof(T).Name, t);
    }

    public static T GetModle<T>() where T : Modle
    {
        if (!modles.ContainsKey(typeof(T).Name))
        {
            throw new Exception("modle not exist ->>" + typeof(T).Name);
        }

        // Returns null if the stored model is not a T.
        T value = modles[typeof(T).Name] as T;
        return value;
    }
}
