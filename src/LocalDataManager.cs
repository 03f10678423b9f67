/*
 * Reads saved files from the local write folder and resets the gift and product saves.
 */
using System.Collections.Generic;
using System.IO;

public class GiftSaveStruct
{
    public int id;
    public int count;
}

public static class LocalDataManager
{
    public static string giftSaveFileName = "giftsave.json";
    public static List<GiftSaveStruct> giftSaves = new List<GiftSaveStruct>();
    public static List<int> openProductIds = new List<int>();

    public static string ReadFile(string name)
    {
        string path = GlobalSetting.PATH_LOCAL_WRITE + name;
        // A missing file reads as "", which GameMain takes as a new player or an initial map.
        return File.Exists(path) ? File.ReadAllText(path) : "";
    }

    public static void Init()
    {
        giftSaves.Clear();
        openProductIds.Clear();
        // File.Delete does nothing when the file is absent.
        File.Delete(GlobalSetting.PATH_LOCAL_WRITE + giftSaveFileName);
    }
}
