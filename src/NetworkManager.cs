/*
 * Holds a device id and a server time, both read from HTTP GET responses. LoadUUID takes the id
 * from PlayerPrefs and asks the server only when none is stored. GetServerTime parses the response
 * body as a long before it runs its callback.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public static class NetworkManager
{
    public static string uuid;
    public static long serverTime;

    public static void LoadUUID()
    {
        uuid = PlayerPrefs.GetString("uuid", "");
        if (uuid == "")
        {
            Get(GlobalSetting.Url_UUID, w => uuid = w.downloadHandler.text);
            PlayerPrefs.SetString("uuid", uuid);
        }
    }

    public static void Get(string url, Action<UnityWebRequest> callback)
    {
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            www.SendWebRequest();
            // On an error the callback is skipped and only the error is logged.
            if (www.error != null)
                Debug.Log(www.error);
            else
                callback(www);
        }
    }

    public static void GetServerTime(Action callback)
    {
        Get(GlobalSetting.Url_ServerTime, w =>
        {
            serverTime = long.Parse(w.downloadHandler.text);
            callback();
        });
    }
}
