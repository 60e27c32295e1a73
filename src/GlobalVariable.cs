/*
 * Shared helpers: a prefab name constant, removal of a transform's children, the save-file path
 * under persistentDataPath, and a file existence check.
 */
using System.IO;
using UnityEngine;

public class GlobalVariable
{
    // 飘字用的预制体，开始菜单预加载
    public const string HudTextName = "hudtext_effectpkg";
}

public class GlobalFunction
{
    // 删除所有子节点
    public static void ClearChild(Transform parent)
    {
        if (parent == null)
        {
            return;
        }
        // Children are destroyed from last to first. Object.Destroy takes effect at the end of the
        // frame, so they are still counted until then.
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Object.Destroy(parent.GetChild(i).gameObject);
        }
    }
}

public class FilePath
{
    // 存档文件在 persistentDataPath 下；bwww 为 true 时给 WWW 用的 file:// 地址
    public static string GetDataFilePath(string name, bool bwww)
    {
        string path = Path.Combine(Application.persistentDataPath, name);
        return bwww ? "file://" + path : path;
    }
}

public class FileUtils
{
    public static bool FileExists(string path)
    {
        return File.Exists(path);
    }
}
