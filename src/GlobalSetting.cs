/*
 * Holds paths and server addresses. The path defaults come from Application, and Host.Boot
 * overwrites PATH_LOCAL_WRITE, PATH_STREAMASSET and FileServerURL.
 */
using UnityEngine;

public static class GlobalSetting
{
    public static string PATH_STREAMASSET = Application.streamingAssetsPath + "/";
    public static string PATH_LOCAL_WRITE = Application.persistentDataPath + "/";
    public static string FileServerURL = "file://" + Application.dataPath + "/stubs/FileServer";
    public static string ServerURL = "http://localhost/";
    /// <summary>
    /// {0} takes the uuid, and rewardcodeurl's {1} takes the code.
    /// </summary>
    public static string Url_GetWheelData = ServerURL + "wheel/data?uuid={0}";
    public static string Url_GetWheelResult = ServerURL + "wheel/result?uuid={0}";
    public static string rewardcodeurl = ServerURL + "code?uuid={0}&code={1}";
    public static string Url_GiftList = ServerURL + "gift/list";
    public static string Url_ServerTime = ServerURL + "time";
    public static string Url_UUID = ServerURL + "uuid";
    /// <summary>
    /// iPhone reads from ios/; every other platform reads from android/.
    /// </summary>
    public static string PackagePathByPlatform { get { return Application.platform == RuntimePlatform.IPhonePlayer ? "ios/" : "android/"; } }
}
