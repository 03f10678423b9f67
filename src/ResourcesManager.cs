/*
 * Loads text and icon sprites from Unity Resources, with icons under the Icon/ folder, and parses
 * mapinit.json into mapInitData. LoadResources does nothing.
 */
using LitJson;
using UnityEngine;

public static class ResourcesManager
{
    public static string IconPath = "Icon/";
    /// <summary>
    /// The map a new player starts with.
    /// </summary>
    public static GameData mapInitData;

    public static string LoadText(string name)
    {
        // Throws a NullReferenceException when no text asset has that name.
        return Resources.Load<TextAsset>(name).text;
    }

    public static Sprite LoadIconSprite(string name)
    {
        return Resources.Load<Sprite>(IconPath + name);
    }

    public static void LoadResources()
    {
    }

    public static void LoadMapInitData()
    {
        mapInitData = JsonMapper.ToObject<GameData>(FileTools.LoadDataFromAB("mapinit.json"));
    }
}
