using UnityEngine;

public static class ResourcesManager
{
    public static string IconPath = "Icon/";

    public static string LoadText(string name)
    {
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
    }
}
