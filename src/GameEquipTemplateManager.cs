/*
 * Loads equipment templates from gameequip.json into a table by id. Load clears the table first, a
 * later entry with the same id replaces an earlier one, and GetGameEquipTemplate returns null for
 * an unknown id.
 */
using System.Collections.Generic;
using LitJson;

public class GameEquipTemplate
{
    public int id;
    public string name;
    public string icon;
    public int quality;
    public int equipType;
    public string itemFrom;

    public string GetName()
    {
        return name;
    }

    public string GetFromPath()
    {
        return itemFrom;
    }
}

public class GameEquipTemplateManager
{
    static Dictionary<int, GameEquipTemplate> templates = new Dictionary<int, GameEquipTemplate>();

    public static void Load()
    {
        templates.Clear();
        foreach (GameEquipTemplate t in JsonMapper.ToObject<List<GameEquipTemplate>>(FileTools.LoadDataFromAB("gameequip.json")))
            templates[t.id] = t;
    }

    public static GameEquipTemplate GetGameEquipTemplate(int id)
    {
        GameEquipTemplate t;
        templates.TryGetValue(id, out t);
        return t;
    }
}
