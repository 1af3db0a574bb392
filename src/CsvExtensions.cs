/// <summary>
/// Reads typed values from System.Data.DataRow cells, looked up by column index, by converting each
/// cell's ToString text. ToUint and ToInt return 0 and log a Unity warning when the text does not
/// parse. The array readers return null for a blank cell. Otherwise they split the text on the
/// given character and pass the pieces to StringToUint or StringToInt, which use the throwing
/// parsers in StringExtensions. So a non-blank cell with one bad piece throws instead of returning
/// null. IsNullRow tests whether the leading columns are all blank.
/// </summary>
public static class ExcelExtensions
{
    public static uint ToUint(this System.Data.DataRow dataRow, int colum)
    {
        uint result = 0;
        // Any text that fails to parse, not only an empty cell, logs the warning and returns 0.
        if (uint.TryParse(dataRow[colum].ToString(), out result))
        {
            return result;
        }
        UnityEngine.Debug.LogWarning("to uint array error -> row is empty");
        return 0;
    }

    public static int ToInt(this System.Data.DataRow dataRow, int colum)
    {
        int result = 0;
        if (int.TryParse(dataRow[colum].ToString(), out result))
        {
            return result;
        }
        UnityEngine.Debug.LogWarning(" ToInt array error -> row is empty");
        return 0;
    }

    public static bool ToBool(this System.Data.DataRow dataRow, int colum, string compare)
    {
        // This is an exact, case-sensitive match of the whole cell text, so a blank or differently
        // cased cell gives false.
        return string.Equals(dataRow[colum].ToString(), compare);
    }

    public static uint[] ToUintArray(this System.Data.DataRow dataRow, int colum, char split)
    {
        string str = dataRow[colum].ToString();
        if (string.IsNullOrEmpty(str))
        {
            UnityEngine.Debug.LogWarning("ToUintArray error -> row is empty");
            return null;
        }
        // For example, "3|5|8" split on '|' gives {3, 5, 8}, but "3||8" throws because the empty
        // middle piece fails ParseUint.
        return StringToUint(str.Split(split));
    }

    public static int[] ToIntArray(this System.Data.DataRow dataRow, int colum, char split)
    {
        string str = dataRow[colum].ToString();
        if (string.IsNullOrEmpty(str))
        {
            UnityEngine.Debug.LogWarning("ToIntArray error -> row is empty");
            return null;
        }
        return StringToInt(str.Split(split));
    }

    public static string[] ToStringArray(this System.Data.DataRow dataRow, int colum, char split)
    {
        string str = dataRow[colum].ToString();
        if (string.IsNullOrEmpty(str))
        {
            UnityEngine.Debug.LogWarning("ToStringArray -> row is empty");
            return null;
        }
        // Empty pieces are kept, so "a,,b" split on ',' gives three strings, the middle one empty.
        return str.Split(split);
    }

    public static uint[] StringToUint(string[] str)
    {
        // The result has the same length and order as the input, and the first piece that fails to
        // parse throws.
        uint[] result = new uint[str.Length];
        for (int i = 0; i < str.Length; i++)
        {
            result[i] = str[i].ParseUint();
        }
        return result;
    }

    public static int[] StringToInt(string[] str)
    {
        int[] result = new int[str.Length];
        for (int i = 0; i < str.Length; i++)
        {
            result[i] = str[i].ParseInt();
        }
        return result;
    }

    public static bool IsNullRow(this System.Data.DataRow collection, int totalColum)
    {
        // Only columns 0 to totalColum-1 are checked, and a totalColum of 0 or less returns true
        // without reading any cell.
        for (int i = 0; i < totalColum; i++)
        {
            if (!string.IsNullOrEmpty(collection[i].ToString()))
            {
                return false;
            }
        }
        return true;
    }
}

public static class StringExtensions
{
    public static uint ParseUint(this string str)
    {
        uint result = 0;
        if (uint.TryParse(str, out result))
        {
            return result;
        }
        // Unlike the DataRow readers, failure here throws with the offending text attached instead
        // of returning 0.
        throw new System.Exception("string to uint error ->>>" + str);
    }

    public static int ParseInt(this string str)
    {
        int result = 0;
        if (int.TryParse(str, out result))
        {
            return result;
        }
        throw new System.Exception("string to uint error ->>>" + str);
    }

    public static bool ParseBool(this string str, string compare)
    {
        // The comparison is exact and ordinal, and two nulls compare equal.
        return string.Equals(str, compare);
    }
}
