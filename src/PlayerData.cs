using System.Collections.Generic;

/// <summary>
/// Everything saved about the player: currencies, flags, bag, heroes, map copies, the building
/// queue and quests. Saved and loaded as JSON with LitJson.
/// </summary>
public class PlayerData
{
    const int GOLD_ID = 269;
    const int DIAMOND_ID = 270;

    public int goldCoin;
    public int diamond;
    public int GoldcoinAverageValue;
    /// <summary>
    /// 1 once the guide is finished or left.
    /// </summary>
    public int isGuided;
    public int isFightGuided;
    public int haveCakeShop;
    /// <summary>
    /// 0 no visit yet, 1 visited and the gift waits, 2 gift taken
    /// </summary>
    public int friendVisitState;
    public int OpenAreaIndex;

    public PlayerBag bag = new PlayerBag();
    public List<HeroData> heros = new List<HeroData>();
    public List<MapcopyLevelInstance> mapcopys = new List<MapcopyLevelInstance>();
    public int buildingQueueMax = 1;
    public List<int> buildingQueue = new List<int>();

    public QuestionInstance mainQuestInstance;
    /// <summary>
    /// Daily and growth quests.
    /// </summary>
    public List<QuestionInstance> questions = new List<QuestionInstance>();

    /// <summary>
    /// The last main quest with teaching hints (the donation quest that starts the fight guide).
    /// </summary>
    const int LAST_GUIDE_QUEST = 26;

    public bool IsGuideQuestion
    {
        get { return mainQuestInstance != null && mainQuestInstance.questId <= LAST_GUIDE_QUEST; }
    }

    /// <summary>
    /// Gold and diamonds go to their counters, anything else into the bag. showTip floats the
    /// gain on screen; addQuestEvent reports it to the quests.
    /// </summary>
    public void AddBag(int itemId, int count, bool showTip, bool addQuestEvent)
    {
        if (itemId == GOLD_ID)
            goldCoin += count;
        else if (itemId == DIAMOND_ID)
            diamond += count;
        else
            bag.AddItem(itemId, count);
        if (showTip)
            BuoyancyPromptManager.Instance.ShowItemTip(itemId, count);
        if (addQuestEvent)
            QuestionManager.Instance.AddEventGameItem(itemId, count);
    }

    public HeroData GetHero(int insId)
    {
        return heros.Find(h => h.insId == insId);
    }

    public void DelHero(int insId)
    {
        heros.RemoveAll(h => h.insId == insId);
        QuestionManager.Instance.AddDelHero();
    }

    /// <summary>
    /// Heroes of at least this quality (0 counts all).
    /// </summary>
    public int GetHeroCount(int quality)
    {
        return heros.FindAll(h => h.quality >= quality).Count;
    }

    public int GetHeroCountByStars(int star)
    {
        return heros.FindAll(h => h.star >= star).Count;
    }

    /// <summary>
    /// Empties hero houses whose hero is gone and moves heroes without a house into empty ones.
    /// </summary>
    public void CheckHeroHouse()
    {
        List<StructureData> houses = GameDataManager.buildings.FindAll(b => b.GetBuildingTemplate().smallType == (int)GameConfig.SMALLTYPES.HeroHouse);
        foreach (StructureData house in houses)
        {
            if (house.EnterHeroInsId > -1 && GetHero(house.EnterHeroInsId) == null)
                house.EnterHeroInsId = -1;
        }
        foreach (HeroData hero in heros)
        {
            if (houses.Exists(h => h.EnterHeroInsId == hero.insId))
                continue;
            StructureData free = houses.Find(h => h.EnterHeroInsId == -1);
            if (free == null)
                break;
            free.EnterHeroInsId = hero.insId;
        }
    }

    public MapcopyLevelInstance GetMapcopy(int id)
    {
        return mapcopys.Find(m => m.id == id);
    }

    public bool CanAddBuildingQueue()
    {
        return buildingQueue.Count < buildingQueueMax;
    }

    public void AddBuildingQueue(int instanceId)
    {
        buildingQueue.Add(instanceId);
    }

    public void RemoveBuildingQueue(int instanceId)
    {
        buildingQueue.Remove(instanceId);
    }

    public void AddQuestion(QuestionInstance quest)
    {
        questions.Add(quest);
    }

    public void RemoveQuestion(int questId)
    {
        questions.RemoveAll(q => q.questId == questId);
    }

    public QuestionInstance GetDailyQuestIns(int questId)
    {
        return questions.Find(q => q.questId == questId && q.questType == 1);
    }

    /// <summary>
    /// The new main quest replaces the old one and is shown on the main quest button.
    /// </summary>
    public void SetMainQuest(QuestionInstance quest)
    {
        if (mainQuestInstance != null)
            mainQuestInstance.RemoveListener();
        mainQuestInstance = quest;
        if (task_main_button.Instance != null)
            task_main_button.Instance.Init(quest);
    }

    /// <summary>
    /// Without a main quest, starts the first one (the main quest with no predecessor).
    /// </summary>
    public void CheckMainQuestion()
    {
        if (mainQuestInstance != null)
            return;
        GameQuestTemplate first = null;
        foreach (GameQuestTemplate t in GameQuestTemplateManager.questtemplates.Values)
        {
            if (t.questType == 0 && t.preQuestId == 0 && (first == null || t.id < first.id))
                first = t;
        }
        if (first != null)
            SetMainQuest(new QuestionInstance(first.id));
    }
}
