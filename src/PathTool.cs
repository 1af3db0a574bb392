using System.Text;

public class PathTool
{
    public static string ExcelPath(string fileName)
    {
        return GetStreamingAssetsPath("Excel") + fileName + ".xlsx";
    }

    public static string GetStreamingAssetsPath(string file)
    {
        StringBuilder str = new StringBuilder();
        // APK-internal form of the StreamingAssets path, e.g. ExcelPath("a") ends in
        // "!/assets/Excel/a.xlsx".
        str.Append("jar:file://" + UnityEngine.Application.dataPath + "!/assets/");
        str.Append(file);
        str.Append("/");
        return str.ToString();
    }
}
