// Plays Unity's part for the game: the boot scene with UI_GameInit, the main scene with the
// scene objects its prefabs would hold, the frame loop, and typed commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Objects the main scene holds; UIManager keeps itself and its panels across loads.
    /// </summary>
    public static string[] MainSceneObjects = { "UIManager", "GameMain", "MapControl", "UI_BuildingOption", "UI_MainMenu_Bottom", "UI_build_hh_submenu_warm" };

    /// <summary>
    /// Starts scene 0 with its write folder at dataPath; the logo animation ends on the first frame.
    /// </summary>
    public static void Boot(string dataPath)
    {
        EngineHost.Reset();
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = dataPath;
        GlobalSetting.PATH_LOCAL_WRITE = dataPath + "/";
        GlobalSetting.PATH_STREAMASSET = Application.streamingAssetsPath + "/";
        GlobalSetting.FileServerURL = Environment.GetEnvironmentVariable("GAME_FILE_SERVER") ?? "file://" + Path.Combine(Application.dataPath, "stubs", "FileServer");
        EngineHost.SceneBuilders[1] = () =>
        {
            foreach (string name in MainSceneObjects)
                UnityEngine.Object.Instantiate(Resources.Load(name)).name = name;
        };
        UnityEngine.Object.Instantiate(Resources.Load("UI_GameInit")).name = "UI_GameInit";
        EngineHost.Step();
        UI_GameInit.Instance.statusChanged = true;
    }

    /// <summary>
    /// Steps frames until the main scene has started, at most the given seconds.
    /// </summary>
    public static bool WaitForMain(float seconds = 10)
    {
        for (float t = 0; t < seconds && GameMain.Instance == null; t += 0.1f)
            EngineHost.Wait(0.1f);
        EngineHost.Wait(0.5f);
        return GameMain.Instance != null;
    }

    /// <summary>
    /// A tap on a building of the map, by its object name.
    /// </summary>
    static bool TapBuilding(string name)
    {
        Structure structure = GameDataManager.buildings.Select(b => b.GetStructure()).FirstOrDefault(s => s != null && s.name == name);
        structure?.OnClickBuilding();
        return structure != null;
    }

    /// <summary>
    /// Runs one typed command: click NAME, wait SECONDS, show, quit. Returns what to print.
    /// </summary>
    public static string Command(string line)
    {
        string[] parts = line.Trim().Split(' ', 2);
        switch (parts[0])
        {
            case "click":
                bool clicked = EngineHost.Click(parts[1]) || TapBuilding(parts[1]);
                EngineHost.Step();
                return clicked ? "" : "no button " + parts[1];
            case "wait":
                EngineHost.Wait(float.Parse(parts[1]));
                return "";
            case "show":
                return EngineHost.Show();
            case "quit":
                Application.Quit();
                return "";
        }
        return "commands: click NAME, wait SECONDS, show, quit";
    }
}
