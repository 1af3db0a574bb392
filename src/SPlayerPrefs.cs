/*
 * Stores bool and DateTime values in PlayerPrefs through its int and string slots.
 */
using System;
using UnityEngine;

/// <summary>
/// PlayerPrefs的扩展：bool存为0/1，DateTime存为Ticks字符串
/// </summary>
public class SPlayerPrefs
{
    public static bool GetBool(string key, bool defaultValue = false)
    {
        // Any stored int other than 1, such as 2, reads as false.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static DateTime GetDateTime(string key, DateTime defaultValue = default(DateTime))
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return defaultValue;
        }
        // HasKey is true for a key of any type, so a key written by SetInt is not a Ticks string
        // and long.Parse throws a FormatException.
        return new DateTime(long.Parse(PlayerPrefs.GetString(key)));
    }

    public static void SetDateTime(string key, DateTime value)
    {
        PlayerPrefs.SetString(key, value.Ticks.ToString());
    }
}
