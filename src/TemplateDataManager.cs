/*
 * Runs every template loader in turn, then builds the tavern config, which maps each tavern level
 * to its maximum quality as read from tavernconfig.json.
 */
using System.Collections.Generic;
using LitJson;

public class TavernConfigData
{
    public int level;
    public int qualityMax;
}

public class TavernConfig
{
    public Dictionary<int, TavernConfigData> configs = new Dictionary<int, TavernConfigData>();

    public TavernConfigData GetConfig(int level)
    {
        // Throws KeyNotFoundException for a level missing from the file.
        return configs[level];
    }
}

public static class TemplateDataManager
{
    public static TavernConfig tavernConfig;

    public static void LoadAllTemplateData()
    {
        ItemTemplateManager.Load();
        GameEquipTemplateManager.Load();
        StructureTemplateManager.Load();
        SoldierUpgradeTemplateManager.Load();
        MapcopyLevelTemplateManager.Load();
        AreaExtendTemplateManager.Load();
        GameQuestTemplateManager.Load();
        // A fresh config on each call, so a reload drops levels no longer in the file.
        tavernConfig = new TavernConfig();
        foreach (TavernConfigData d in JsonMapper.ToObject<List<TavernConfigData>>(FileTools.LoadDataFromAB("tavernconfig.json")))
            tavernConfig.configs[d.level] = d;
    }
}
