/*
 * Indexes help entries once gameHelpInfo is filled. InitConfigs must run before GetConfig, and it
 * builds the lookup by id, one title per type and each type's ids in list order.
 */
using System.Collections.Generic;

public class GameHelpInfo
{
    public int id;
    public int type;
    public string typeTitle;
    public string name;
    public string contents;

    public string GetName() { return name; }
    public string GetContents() { return contents; }
}

public class GameHelpConfig
{
    public List<GameHelpInfo> gameHelpInfo = new List<GameHelpInfo>();
    public Dictionary<int, string> helpTypeTitles = new Dictionary<int, string>();
    public Dictionary<int, List<int>> type2HelpInfo = new Dictionary<int, List<int>>();
    Dictionary<int, GameHelpInfo> byId = new Dictionary<int, GameHelpInfo>();

    public void InitConfigs()
    {
        foreach (GameHelpInfo info in gameHelpInfo)
        {
            byId[info.id] = info;
            // Each entry rewrites its type's title, so the last entry of a type sets it.
            helpTypeTitles[info.type] = info.typeTitle;
            if (!type2HelpInfo.ContainsKey(info.type))
                type2HelpInfo[info.type] = new List<int>();
            type2HelpInfo[info.type].Add(info.id);
        }
    }

    public GameHelpInfo GetConfig(int id)
    {
        // Throws KeyNotFoundException for an unknown id, unlike the template managers, which
        // return null.
        return byId[id];
    }
}
