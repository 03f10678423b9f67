/*
 * Loads soldier level templates from soldierupgrade.json into a static dictionary keyed by id.
 * Each template carries one SoldierData with its stats and animation names. Lookups give null for
 * an unknown id or before Load runs.
 */
using System.Collections.Generic;
using LitJson;

public enum ActionType
{
    Waitting,
    Walk,
    Attack,
    Hurt,
    Die
}

public class SoldierData
{
    public string name;
    public string model;
    /// <summary>
    /// Animation names indexed by ActionType.
    /// </summary>
    public string[] actions;
    public int hp;
    public int attack;
    public int defense;

    public int GetHeroPowerValue()
    {
        // Uses integer division, so attack 10, defense 5 and hp 102 give 20 + 10 + 20 = 50.
        return attack * 2 + defense * 2 + hp / 5;
    }
}

/// <summary>
/// One soldier kind at one level.
/// </summary>
public class GameSoldierUpgradeTemplate
{
    public int id;
    public int soldierType;
    public int level;
    public SoldierData soldier;

    public SoldierData GetSoldierData()
    {
        return soldier;
    }
}

public class SoldierUpgradeTemplateManager
{
    static Dictionary<int, GameSoldierUpgradeTemplate> templates = new Dictionary<int, GameSoldierUpgradeTemplate>();

    public static void Load()
    {
        templates.Clear();
        foreach (GameSoldierUpgradeTemplate t in JsonMapper.ToObject<List<GameSoldierUpgradeTemplate>>(FileTools.LoadDataFromAB("soldierupgrade.json")))
            templates[t.id] = t;
    }

    public static GameSoldierUpgradeTemplate GetSoldierUpgradeTemplate(int id)
    {
        GameSoldierUpgradeTemplate t;
        templates.TryGetValue(id, out t);
        return t;
    }
}
