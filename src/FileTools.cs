/*
 * Writes files after creating their folder, and reads data files from the platform's package
 * folder under the local write path.
 */
using System.IO;

public static class FileTools
{
    public static void CreateFile(string path, byte[] data)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, data);
    }

    public static void CreateFile(string path, string text)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
    }

    public static string LoadDataFromAB(string name)
    {
        // On Android, "areaextend.json" reads PATH_LOCAL_WRITE + "android/areaextend", with the
        // extension dropped.
        return File.ReadAllText(GlobalSetting.PATH_LOCAL_WRITE + GlobalSetting.PackagePathByPlatform + Path.GetFileNameWithoutExtension(name).ToLower());
    }
}
