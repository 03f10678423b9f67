/*
 * A scene singleton that keeps registered quests by id, pays their rewards through rewardEvent,
 * reports progress to analytics and saves player data. GetReward decides a quest's fate by type:
 * repeatable growth quests reset, daily quests are left in place, and main and one-time growth
 * quests are unregistered before their successors are created through CheckNextQuest. The Add
 * methods turn game actions into event ids and pass them through AddQuestEvent to
 * QuestMesManager.Check. An id is a plain SMALLTYPES value, a value combined with
 * MathTools.GetInt, or packed bytes. An event counts only if its id equals a condition id built by
 * QuestionInstance, so both sides must use the same encoding.
 */
using System;
using System.Collections.Generic;

public class QuestionManager : MonoSingletion<QuestionManager>
{

    /// <summary>
    /// Keyed by questId. GetQeust ignores a second quest with an id that is already present, and
    /// RemoveQuestionInstance is the only method here that removes entries.
    /// </summary>
    public Dictionary<int, QuestionInstance> dictionary = new Dictionary<int, QuestionInstance>();

    /// <summary>
    /// These events are invoked without a null check, so each needs at least one subscriber before
    /// the method that raises it runs.
    /// </summary>
    public event EventHandler<QuestEventArgs> getEvent;
    public event EventHandler<QuestEventArgs> finishEvent;
    public event EventHandler<QuestEventArgs> rewardEvent;
    void Start()
    {

    }

    /// <summary>
    /// Registers a quest once per id and announces it through getEvent; a duplicate id raises
    /// nothing.
    /// </summary>
    public void GetQeust(QuestionInstance quest)
    {
        if (!dictionary.ContainsKey(quest.questId))
        {
            dictionary.Add(quest.questId, quest);
            QuestEventArgs e = new QuestEventArgs();
            e.questID = quest.questId;
            getEvent(this, e);
        }
    }

    public void FinishTask(QuestEventArgs e)
    {
        finishEvent(this, e);
    }

    public void GetRewardForDaily(QuestEventArgs e)
    {
        // If the player has no daily quest with this id, nothing is paid, tracked or saved.
        // Otherwise every reward is raised as its own reward event, and analytics runs only for
        // type 1.
        QuestionInstance qi = GameMain.player.GetDailyQuestIns(e.questID);
        if (qi == null) return;
        for (int i = 0; i < qi.questRewards.Count; i++)
        {
            QuestEventArgs rewardArgs = new QuestEventArgs();
            rewardArgs.id = qi.questRewards[i].id;
            rewardArgs.amount = qi.questRewards[i].amount;
            rewardArgs.questID = e.questID;
            rewardEvent(this, rewardArgs);
        }
        var temp = GameQuestTemplateManager.GetGameQuestTemplate(e.questID);
        //支线
        if (temp != null && temp.questType == 1)
        {
            MtaForGame.TrackDayTask(e.questID);
        }
        GameDataManager.SavePlayerData();
    }
    public void GetReward(QuestEventArgs e)
    {
        // Rewards are paid only for quests in the dictionary. Analytics, reset or removal,
        // chaining and saving run either way.
        if (dictionary.ContainsKey(e.questID))
        {
            QuestionInstance qi = dictionary[e.questID];
            for (int i = 0; i < qi.questRewards.Count; i++)
            {
                QuestEventArgs rewardArgs = new QuestEventArgs();
                rewardArgs.id = qi.questRewards[i].id;
                rewardArgs.amount = qi.questRewards[i].amount;
                rewardArgs.questID = e.questID;
                rewardEvent(this, rewardArgs);
            }
        }
        var temp = GameQuestTemplateManager.GetGameQuestTemplate(e.questID);
        if (temp != null)
        {
            //主线
            if (temp.questType == 0)
            {
                MtaForGame.TrackEndMainTask(e.questID);
            }
            //支线
            else if (temp.questType == 1)
            {
                MtaForGame.TrackDayTask(e.questID);
            }
            //成长
            else if (temp.questType == 2)
            {
                MtaForGame.TrackGrowingTask(e.questID);
            }
        }

        // A repeatable growth quest resets in place and keeps its subscription, and no successor
        // is created for it.
        if (temp != null && temp.questType == 2 && temp.CanRepeat)
        {
            if (dictionary.ContainsKey(e.questID))
            {
                dictionary[e.questID].ResetQuestion();
            }
            GameDataManager.SavePlayerData();
            return;
        }
        if (temp != null && temp.questType == 1)
        {
            //日常的任务不需要继续延续 留待第二天刷新后重新生成
            GameDataManager.SavePlayerData();
            return;
        }

        
        // Main and one-time growth quests are unsubscribed and removed from both the manager and
        // the player before their successors are created. With no template, nothing is removed,
        // but CheckNextQuest still runs.
        if (temp!=null&& ((temp.questType == 2 && !temp.CanRepeat) || temp.questType == 0))
        {
            RemoveQuestionInstance(e.questID);
        }
        CheckNextQuest(e.questID);
        GameDataManager.SavePlayerData();
    }

    /// <summary>
    /// 清除指定的任务
    /// </summary>
    /// <param name="questId"></param>
    public void RemoveQuestionInstance(int questId)
    {
        if (dictionary.ContainsKey(questId))
        {
            dictionary[questId].RemoveListener();
            dictionary.Remove(questId);
        }
        // The player-side removal runs even when the id was never registered here.
        GameMain.player.RemoveQuestion(questId);
    }

    public void GetChildReward(QuestEventArgs e)
    {
        // Child rewards bypass the dictionary: e already carries the reward id and amount set by
        // QuestionInstance.RewardChild.
        rewardEvent(this, e);
    }

    /// <summary>
    /// Unlike QuestionInstance.CheckNextMainQuest, every template that names preQuestId is created,
    /// whatever its type. Each new quest is added to the player and registered, which raises
    /// getEvent.
    /// </summary>
    public void CheckNextQuest(int preQuestId)
    {
        //判断这里的questId是否是某个任务的preId，并记录这个任务
        foreach (var item in GameQuestTemplateManager.questtemplates.Values)
        {
            if (item.preQuestId == preQuestId)
            {
                if (item.questType == 0)
                {
                    MtaForGame.TrackBeginMainTask(item.id);
                }
                QuestionInstance newQuestIns = new QuestionInstance(item.id);
                GameMain.player.AddQuestion(newQuestIns);
                QuestionManager.Instance.GetQeust(newQuestIns);
                for (int i = 0; i < item.triggers.Length; i++)
                {
                    int trigger = item.triggers[i];
                    int centerLevel = item.childQuestValues[i];
                    // For each trigger-19 condition of the new quest, a center-level event with
                    // that condition's value is raised right after the quest is registered.
                    if(trigger==(int)GameConfig.SMALLTYPES.CenterLevel)
                    {
                        AddCenterLevel(centerLevel);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Every Add method goes through this funnel. QuestionInstance.CheckMainQuest then sums the
    /// amount into progress, except for condition ids 43 to 45, where it keeps the larger value.
    /// </summary>
    private void AddQuestEvent(int id, int count)
    {
        QuestEventArgs eargs = new QuestEventArgs();
        eargs.id = id;
        eargs.amount = count;
        MonoSingletion<QuestMesManager>.Instance.Check(eargs);
    }
    public void AddEventGameItem(int itemId, int count)
    {
        int id = MathTools.GetInt((int)GameConfig.SMALLTYPES.GotItem, itemId);
        AddQuestEvent(id, count);
    }

    public void AddEventGatherGameItem(int itemId, int count)
    {
        int id = MathTools.GetInt((int)GameConfig.SMALLTYPES.GotItem_Gather, itemId);
        AddQuestEvent(id, count);
        AddEventGameItem(itemId, count);
        
    }
    public void AddEventRandomGameItem(int itemId, int count)
    {
        int id = MathTools.GetInt((int)GameConfig.SMALLTYPES.GotItem_Random, itemId);
        AddQuestEvent(id, count);
        AddEventGameItem(itemId, count);
    }
    public void AddEventMapcopyGameItem(int itemId, int count)
    {
        int id = MathTools.GetInt((int)GameConfig.SMALLTYPES.GotItem_Mapcopy, itemId);
        AddQuestEvent(id, count);
        AddEventGameItem(itemId, count);
    }

    public void AddHeroUpgrade(int count = 1)
    {
        int id = (int)GameConfig.SMALLTYPES.HeroUpgrateLevel;
        AddQuestEvent(id, count);
    }

    public void AddTavernRefresh(int count = 1)
    {
        int id = (int)GameConfig.SMALLTYPES.TavernRefresh;
        AddQuestEvent(id, count);
    }

    public void AddStructureSpeedup(int count = 1)
    {
        int id = (int)GameConfig.SMALLTYPES.GotStructureSpeedup;
        AddQuestEvent(id, count);
    }

    public void AddHeroEntedFactory(int count = 1)
    {
        int id = (int)GameConfig.SMALLTYPES.HeroEnterFactory;
        AddQuestEvent(id, count);
    }

    public void AddHeroEntedBussiness(int count = 1)
    {
        int id = (int)GameConfig.SMALLTYPES.HeroEnterBusi;
        AddQuestEvent(id, count);
    }

    public void AddBankGetcount(int count = 1)
    {
        int id = (int)GameConfig.SMALLTYPES.BankGetCount;
        AddQuestEvent(id, count);
    }

    public void AddDrillSoldierCount(int soldierType, int count = 1)
    {
        int id = MathTools.GetInt((int)GameConfig.SMALLTYPES.DrillSoldierCount, soldierType);
        AddQuestEvent(id, count);
    }


    public void AddDrillCount(int soldierType, int count = 1)
    {
        int id = MathTools.GetInt((int)GameConfig.SMALLTYPES.DrillSoldier, soldierType);
        AddQuestEvent(id, count);
    }

    /// <summary>
    /// Equip types 7, 8 and 9 map to shoe, ring and cross, and anything below 7 maps to weapon. Any
    /// other type, and the default -1, raises nothing. A template must exist for equipId.
    /// </summary>
    public void AddEquip(int equipId = -1,int count=1)
    {
        if (equipId == -1) return;
        GameEquipTemplate temp= GameEquipTemplateManager.GetGameEquipTemplate(equipId);
        int id = -1;
        if(temp.equipType==7)
        {
            id = (int)GameConfig.SMALLTYPES.GotEquip_Shoe;
        }
        else if (temp.equipType == 8)
        {
            id = (int)GameConfig.SMALLTYPES.GotEquip_Ring;
        }
        else if (temp.equipType == 9)
        {
            id = (int)GameConfig.SMALLTYPES.GotEquip_Cross;
        }
        else if(temp.equipType<7)
        {
            id = (int)GameConfig.SMALLTYPES.GotEquip_Weapon;
        }
        if (id == -1) return;
        AddQuestEvent(id, count);
    }

    public void AddRecoverHeroStrength(int count = 1)
    {
        int id = (int)GameConfig.SMALLTYPES.RecoverStrength;
        AddQuestEvent(id, count);
    }

    public void AddRecoverSpeedupHeroStrength(int count = 1)
    {
        int id = (int)GameConfig.SMALLTYPES.RecoverSpeedupStrength;
        AddQuestEvent(id, count);
    }

    public void AddStructure(int structureType, int _level,int count = 1)
    {
        int id = (int)GameConfig.SMALLTYPES.GotStructure;
        // The whole int is compared with the trigger-14 condition id in QuestionInstance, so the
        // level byte must equal that condition's level exactly. The (byte) cast keeps only the low
        // eight bits, so a level of 300 would be packed as 44.
        byte[] b = new byte[] { (byte)id, (byte)structureType, (byte)_level, 0 };
        int packedId = BitConverter.ToInt32(b, 0);
        AddQuestEvent(packedId, count);
    }

    public void AddCreateStructure(int structureType,int count = 1)
    {
        int id = MathTools.GetInt((int)GameConfig.SMALLTYPES.Create, structureType);
        AddQuestEvent(id, count);
    }

    /// <summary>
    /// Extending an area raises both the action id and the extended-area id, so conditions on
    /// either one progress.
    /// </summary>
    public void AddExtendArea(int count = 1)
    {
        int id = (int)GameConfig.SMALLTYPES.ExtendArea;
        AddQuestEvent(id, count);
        HadExtendArea(count);
    }

    public void HadExtendArea(int count = 1)
    {
        int id = (int)GameConfig.SMALLTYPES.GotAreaExtended;
        AddQuestEvent(id, count);
    }
    public void AddPutRoad(int count = 1)
    {
        int id = (int)GameConfig.SMALLTYPES.PutRoad;
        AddQuestEvent(id, count);
    }

    public void AddDelHero(int count = 1)
    {
        int id = (int)GameConfig.SMALLTYPES.DelHero;
        AddQuestEvent(id, count);
    }

    public void AddBankGetGoldCoin(int count = 1)
    {
        int id = (int)GameConfig.SMALLTYPES.GotGoldCoinFromBank;
        AddQuestEvent(id, count);
    }

    public void AddCenterLevel(int level, int count = 1)
    {
        // The level is part of the id, so each level reached is its own event.
        int id = MathTools.GetInt((int)GameConfig.SMALLTYPES.CenterLevel, level);
        AddQuestEvent(id, count);
    }

    public void AddDestroyStructure(int structureType, int count = 1)
    {
        int id = MathTools.GetInt((int)GameConfig.SMALLTYPES.DestroyStructure, structureType);
        AddQuestEvent(id, count);
    }
    public void AddGetHero(int count = 1)
    {
        int id = (int)GameConfig.SMALLTYPES.GotHero;
        AddQuestEvent(id, count);
    }

    public void AddTech(int count = 1)
    {
        int id = (int)GameConfig.SMALLTYPES.TechAdded;
        AddQuestEvent(id, count);
    }

    public void AddHeroBreak(int count = 1)
    {
        int id = (int)GameConfig.SMALLTYPES.HeroBreach;
        AddQuestEvent(id, count);
    }

    public void AddHaveHeroCount_Quality(int quality, int count = 1)
    {
        int id = MathTools.GetInt((int)GameConfig.SMALLTYPES.HasHeroCount_Quality, quality);
        AddQuestEvent(id, count);
    }

    public void AddHaveHeroCount_Star(int star, int count = 1)
    {
        int id = MathTools.GetInt((int)GameConfig.SMALLTYPES.HasHeroCount_Star, star);
        AddQuestEvent(id, count);
    }

    public void AddHaveWeapon_Quality(int quality, int count = 1)
    {
        int id = MathTools.GetInt((int)GameConfig.SMALLTYPES.HasWeapon_Quality, quality);
        AddQuestEvent(id, count);
    }

    public void AddMapcopyFightSucc(int levelId, int count = 1)
    {
        int id = MathTools.GetInt((int)GameConfig.SMALLTYPES.MapcopyFightSucc, levelId);
        AddQuestEvent(id, count);
    }

    public void AddOnhookCount(int levelId, int count = 1)
    {
       int type= (int)GameConfig.SMALLTYPES.OnhookCount;
        // Raised twice, once with the level id and once with 0, so a condition keyed on 0 counts
        // hook-ups on any level.
        int id = MathTools.GetInt(type, levelId);
        AddQuestEvent(id, count);
        int anyLevelId= MathTools.GetInt(type, 0);
        AddQuestEvent(anyLevelId, count);
    }

    public void AddWatchAdsCount(int type, int count = 1)
    {
        int id = MathTools.GetInt((int)GameConfig.SMALLTYPES.WatchAdsCount, type);
        AddQuestEvent(id, count);
    }

    public void AddProsperty(int count)
    {
        int id = (int)GameConfig.SMALLTYPES.ProspertyCount;
        AddQuestEvent(id, count);
    }
    public void AddWaterValue(int _value)
    {
        int id = (int)GameConfig.SMALLTYPES.WaterValueCount;
        AddQuestEvent(id, _value);
    }
    public void AddSteamValue(int _value)
    {
        int id = (int)GameConfig.SMALLTYPES.SteamValueCount;
        AddQuestEvent(id, _value);
    }
    public void AddProduceSpeedup(int count = 1)
    {
        int id = (int)GameConfig.SMALLTYPES.ProduceSpeedup;
        AddQuestEvent(id, count);
    }

    public void AddBussinessStructureCount(int count = 1)
    {
        int id = (int)GameConfig.SMALLTYPES.BusinessStructureCount;
        AddQuestEvent(id, count);
    }

    public void AddGiftBuyCount(int count = 1)
    {
        int id = (int)GameConfig.SMALLTYPES.GiftBuyCount;
        AddQuestEvent(id, count);
    }

    public void AddMysticBuyCount(int count = 1)
    {
        int id = (int)GameConfig.SMALLTYPES.MysticBuyCount;
        AddQuestEvent(id, count);
    }

    public void AddOnhookUseStrength(int count = 1)
    {
        int id = (int)GameConfig.SMALLTYPES.OnhookUseStrength;
        AddQuestEvent(id, count);
    }

    public void AddUseBagItem(int itemId, int count)
    {
        int id = MathTools.GetInt((int)GameConfig.SMALLTYPES.UsedItem, itemId);
        AddQuestEvent(id, count);
    }
    public void AddWearEquip(int equipType, int count)
    {
        int id = MathTools.GetInt((int)GameConfig.SMALLTYPES.WearEquip, equipType);
        AddQuestEvent(id, count);
        // Types 0 to 6 also raise the id combined with 10, so a single condition on 10 counts any
        // of those parts. Types 7 and above raise only their own id.
        if (equipType == 4 || equipType == 2 || equipType == 5 || equipType == 1 || equipType == 3 || equipType == 0 || equipType==6)
        {
            int anyPartId = MathTools.GetInt((int)GameConfig.SMALLTYPES.WearEquip, 10);
            AddQuestEvent(anyPartId, count);
        }
    }

    public void AddStartOnhook(int mapcopyId,int count)
    {
        int id = MathTools.GetInt((int)GameConfig.SMALLTYPES.StartOnhook, mapcopyId);
        AddQuestEvent(id, count);
    }

    public void AddStructureUpgrade(int smallType, int _level)
    {
        int id = (int)GameConfig.SMALLTYPES.Upgrade;
        // For every type except 53, the id is {Upgrade, smallType, level, 0} and the amount is the
        // level byte, matching the trigger-40 condition. That condition's target is 1, so one
        // matching event with a level of at least 1 completes it. Type 53 uses the combined id and
        // passes the level as the amount.
        if(smallType!=53)
        {
            byte[] b = new byte[] { (byte)id, (byte)smallType, (byte)_level, 0 };
            int packedId = BitConverter.ToInt32(b, 0);
            AddQuestEvent(packedId, b[2]);
        }
        else
        {
            int combinedId = MathTools.GetInt(id, smallType);
            AddQuestEvent(combinedId, _level);

        }
        
            
    }

    public void AddProduceItem(int itemId,int count)
    {
        int id = MathTools.GetInt((int)GameConfig.SMALLTYPES.ProduceItemCount, itemId);
        AddQuestEvent(id, count);
    }

    public void AddUserLogin(int count)
    {
        int id = (int)GameConfig.SMALLTYPES.UserLogin;
        AddQuestEvent(id, count);
    }

    public void AddOpenProduct(int itemId)
    {
        int id = MathTools.GetInt((int)GameConfig.SMALLTYPES.UnlockProduct, itemId);
        // Each unlock counts as exactly one, whatever the caller passes.
        AddQuestEvent(id, 1);
    }

    public void AddBreakItemCount(int count=1)
    {
        int id = (int)GameConfig.SMALLTYPES.BreakItemCount;
        AddQuestEvent(id, count);
    }

    public void AddMakeEquip(int equipId,int count=1)
    {
        int id= MathTools.GetInt((int)GameConfig.SMALLTYPES.MakeEquip, equipId);
        // Raises four ids: the equipment id itself, {0, part, 0, 0} for any item of that part,
        // {quality, 10, 0, 0} for that quality, and the bare MakeEquip value. The two byte forms
        // match the trigger-52 conditions built in QuestionInstance.
        AddQuestEvent(id, count);
        var temp = GameEquipTemplateManager.GetGameEquipTemplate(equipId);
        byte quality = (byte)temp.quality;
        byte part = (byte)temp.equipType;
        int partId= BitConverter.ToInt32(new byte[] { 0, part, 0, 0 }, 0);
        AddQuestEvent(partId, count);
        int qualityId = BitConverter.ToInt32(new byte[] { quality, 10, 0, 0 }, 0);
        AddQuestEvent(qualityId, count);
        //制作装备类型1
        AddQuestEvent((int)GameConfig.SMALLTYPES.MakeEquip, count);
    }
    public void AddCheckin(int count= 1)
    {
        int id = (int)GameConfig.SMALLTYPES.CheckIn;
        AddQuestEvent(id, count);
    }
    public void AddChoujiang(int count=1)
    {
        int id = (int)GameConfig.SMALLTYPES.ChouJiang;
        AddQuestEvent(id, count);
    }
    public void AddVisitFriends(int count=1)
    {
        int id = (int)GameConfig.SMALLTYPES.VisitFriends;
        AddQuestEvent(id, count);
    }
    public void AddCreateRoadCount(int count = 1)
    {
        int id = (int)GameConfig.SMALLTYPES.CreateRoad;
        AddQuestEvent(id, count);
    }
    public void AddMoveStructureNearRoad(int structureType,int count = 1)
    {
        int id = MathTools.GetInt((int)GameConfig.SMALLTYPES.MoveStructureNearRoad, structureType);
        AddQuestEvent(id, count);
    }
    public void AddAdsStructureSpeedup(int count = 1)
    {
        // Ad-driven actions raise their own Ads members of SMALLTYPES rather than the members used
        // by AddStructureSpeedup, AddTavernRefresh and the on-hook methods.
        int id = (int)GameConfig.SMALLTYPES.AdsStructureSpeedup;
        AddQuestEvent(id, count);
    }
    public void AddAdsRefreshTavern(int count = 1)
    {
        int id = (int)GameConfig.SMALLTYPES.AdsRefreshTavern;
        AddQuestEvent(id, count);
    }
    public void AddAdsOnhookDoubleReward(int count = 1)
    {
        int id = (int)GameConfig.SMALLTYPES.AdsOnhookDoubleReward;
        AddQuestEvent(id, count);
    }
}
