/*
 * Loads the building template table from building.json as a list, with one entry per building kind
 * and level and levels chained by nextLevelId. Lookups scan the list and return the first match or
 * null.
 */
using System.Collections.Generic;
using LitJson;

public class BuildingTemplate
{
    public int id;
    public string name;
    public string icon;
    public int smallType;
    public int Level;
    public int nextLevelId;
    public int addProsperity;
    public int needCitycenterLevel;
    public int needProsperity;
    public int payMoney;
    public int needItem1Id;
    public int needItem1Count;
    public int needItem2Id;
    public int needItem2Count;
    public int stock;
    public int addSoldier;
    public int addWater;
    public int addSteam;
    public int recoveryHpTime;
    public int recoveryHpValue;

    public string GetName()
    {
        return name;
    }
}

public class StructureTemplateManager
{
    static List<BuildingTemplate> templates = new List<BuildingTemplate>();

    public static void Load()
    {
        // Replaces the whole list, so a reload drops entries that are gone from the file.
        templates = JsonMapper.ToObject<List<BuildingTemplate>>(FileTools.LoadDataFromAB("building.json"));
    }

    public static BuildingTemplate GetBuildingData(int id)
    {
        // A linear search that gives null when no id matches.
        return templates.Find(t => t.id == id);
    }

    /// <summary>
    /// The first-level template of a building kind, the one placed when it is built.
    /// </summary>
    public static BuildingTemplate GetBuildingTemplateWithSmallType(GameConfig.SMALLTYPES type)
    {
        // When several level-1 templates share a kind, the first in file order wins.
        return templates.Find(t => t.smallType == (int)type && t.Level == 1);
    }
}
