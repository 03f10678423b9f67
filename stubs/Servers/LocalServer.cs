// Stand-in for the game server: answers the localhost URLs of GlobalSetting from memory, the gift list from giftlist.json beside it.
using System;
using System.Collections.Generic;
using System.IO;

public static class LocalServer
{
    public static Dictionary<string, int> wheelCounts = new Dictionary<string, int>();
    public static string wheelSlots = "1001:5:1002:1:1003:2:1101:3:1102:1:1025:2:2001:1:2002:4";
    public static HashSet<string> codes = new HashSet<string> { "GIFT2024" };
    public static HashSet<string> usedCodes = new HashSet<string>();
    public static string giftListFile = Path.Combine(UnityEngine.Application.dataPath, "stubs", "Servers", "giftlist.json");
    static Random random = new Random(1);

    public static string Handle(string url, string postBody)
    {
        Uri u = new Uri(url);
        Dictionary<string, string> q = new Dictionary<string, string>();
        foreach (string kv in u.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] p = kv.Split('=');
            q[p[0]] = Uri.UnescapeDataString(p.Length > 1 ? p[1] : "");
        }
        string uuid = q.GetValueOrDefault("uuid", "");
        switch (u.AbsolutePath)
        {
            case "/wheel/data":
                return Left(uuid) + ":" + wheelSlots;
            case "/wheel/result":
                if (Left(uuid) <= 0) return "99";
                wheelCounts[uuid] = Left(uuid) - 1;
                return random.Next(wheelSlots.Split(':').Length / 2).ToString();
            case "/code":
                string code = q.GetValueOrDefault("code", "");
                if (!codes.Contains(code)) return "0";
                if (!usedCodes.Add(uuid + ":" + code)) return "2";
                return "1";
            case "/gift/list":
                return File.ReadAllText(giftListFile);
            case "/time":
                return DateTimeOffset.Now.ToUnixTimeSeconds().ToString();
            case "/uuid":
                return Guid.NewGuid().ToString("N");
        }
        return null;
    }

    static int Left(string uuid)
    {
        return wheelCounts.TryGetValue(uuid, out int n) ? n : (wheelCounts[uuid] = 30);
    }
}
