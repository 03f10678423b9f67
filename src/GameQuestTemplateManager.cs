/*
 * Holds quest templates loaded from questtemplate.json and keyed by id. questtemplates is public
 * for direct reads, while GetGameQuestTemplate returns null for an unknown id.
 */
using System.Collections.Generic;
using LitJson;

public class QuestRewardTemplate
{
    public int id;
    public int count;
}

public class GameQuestTemplate
{
    public int id;
    public string name;
    public string desc;
    /// <summary>
    /// 0主线 1日常 2成长
    /// </summary>
    public int questType;
    public int preQuestId;
    public bool CanRepeat;
    public int[] triggers;
    public int[] childQuestParams;
    public int[] childQuestValues;
    public int[] childQuestRelations;
    public string[] childQuestNams;
    public List<QuestReward>[] childQuestReward;
    public QuestRewardTemplate[] rewardItems;
    public string[] childTargetItemIcons;
    public string[] childTargetIcons;
    public string[] childNpcIcons;
}

public class GameQuestTemplateManager
{
    public static Dictionary<int, GameQuestTemplate> questtemplates = new Dictionary<int, GameQuestTemplate>();

    public static void Load()
    {
        questtemplates.Clear();
        // Clearing first means a reload drops templates missing from the new file. When two
        // entries share an id, the later one wins.
        foreach (GameQuestTemplate t in JsonMapper.ToObject<GameQuestTemplate[]>(FileTools.LoadDataFromAB("questtemplate.json")))
        {
            questtemplates[t.id] = t;
        }
    }

    public static GameQuestTemplate GetGameQuestTemplate(int id)
    {
        GameQuestTemplate t;
        questtemplates.TryGetValue(id, out t);
        // TryGetValue leaves t null on a miss, so callers get null rather than an exception.
        return t;
    }
}
