// Plays Unity's part for the game: the boot scene with UI_GameInit, the main scene with the
// scene objects its prefabs would hold, the frame loop, and typed commands.
using System;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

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
    /// What a prefab's button or event trigger does: calls a public method of a component on the object with at most one
    /// fixed argument, text, whole number, decimal, true/false or a GameObject by name.
    /// </summary>
    static bool Call(string objectName, string method, string arg)
    {
        foreach (Component c in EngineHost.Find(objectName).SelectMany(g => g.GetComponents<Component>()))
        {
            MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null) continue;
            Type type = arg == null ? null : m.GetParameters()[0].ParameterType;
            object[] args = type == null ? null : new[] { type == typeof(GameObject) ? EngineHost.Find(arg).FirstOrDefault() : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture) };
            try { m.Invoke(c, args); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Runs one typed command: click NAME, call OBJECT METHOD [ARG], type NAME TEXT, wait SECONDS, show, quit.
    /// Returns what to print.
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
            case "call":
                string[] call = parts[1].Split(' ', 3);
                bool called = Call(call[0], call[1], call.Length > 2 ? call[2] : null);
                EngineHost.Step();
                return called ? "" : "no method " + parts[1];
            case "type":
                string[] typed = parts[1].Split(' ', 2);
                InputField field = EngineHost.Find(typed[0]).SelectMany(g => g.GetComponents<InputField>()).FirstOrDefault();
                if (field == null) return "no input field " + typed[0];
                field.text = typed.Length > 1 ? typed[1] : "";
                field.onEndEdit.Invoke(field.text);
                return "";
            case "wait":
                EngineHost.Wait(float.Parse(parts[1]));
                return "";
            case "show":
                return EngineHost.Show();
            case "quit":
                Application.Quit();
                return "";
        }
        return "commands: click NAME, call OBJECT METHOD [ARG], type NAME TEXT, wait SECONDS, show, quit";
    }
}
