/*
 * Loads item templates from gameitem.json into a table by id. BuoyancyPromptManager.ShowItemTip
 * reads icon, name and quality from it.
 */
using System.Collections.Generic;
using LitJson;

public class GameItemTemplate
{
    public int id;
    public string name;
    public string icon;
    public int quality;
    public int itemType;
    public string itemFrom;
    public List<OnhookGrid> useValueItems;
}

public class ItemTemplateManager
{
    static Dictionary<int, GameItemTemplate> templates = new Dictionary<int, GameItemTemplate>();

    public static void Load()
    {
        templates.Clear();
        foreach (GameItemTemplate t in JsonMapper.ToObject<List<GameItemTemplate>>(FileTools.LoadDataFromAB("gameitem.json")))
            templates[t.id] = t;
    }

    public static GameItemTemplate GetGameItemTemplate(int id)
    {
        GameItemTemplate t;
        // An unknown id returns null, so callers must check before reading fields.
        templates.TryGetValue(id, out t);
        return t;
    }
}
