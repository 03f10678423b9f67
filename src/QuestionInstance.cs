/*
 * Tracks one quest. The constructor reads the quest's template and turns each trigger into a
 * QuestCondition whose id is the exact event id it must match. It also seeds that condition's
 * progress from current game state and builds the reward list. Each instance subscribes Check to
 * QuestMesManager.checkEvent when created, and incoming events go to CheckMainQuest for questType
 * 0 or to CheckOtherQuest otherwise. Main quests open their sub-conditions in order, and
 * RewardChild pays one sub-condition, opens the next and, once all are claimed, finishes the quest
 * and creates its main-type successor. RemoveListener must run when the quest is dropped so it
 * stops receiving events.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestionInstance
{

    /// <summary>
    /// questId keys both the template in GameQuestTemplateManager and the entry in
    /// QuestionManager.dictionary. Quest 2000 updates the VIP button instead of the main quest
    /// button.
    /// </summary>
    public int questId;
    public string questName;
    public string description;
    /// <summary>
    /// questType picks the update path: 0 uses CheckMainQuest with ordered sub-conditions, and any
    /// other value uses CheckOtherQuest, which only looks at the first condition.
    /// QuestionManager.GetReward treats 1 as daily and 2 as growth.
    /// </summary>
    public int questType;
    
    
    /// <summary>
    /// 0表示未接受
    /// 1表示未完成
    /// 2表示已完成
    /// 3表示已领取奖励
    /// </summary>
    public int isFinish=1;
    /// <summary>
    /// Conditions are added in trigger order, so a condition's list position equals its index in
    /// the template arrays, and its preChildIndex can only refer to an earlier entry.
    /// </summary>
    public List<QuestCondition> questConditions=new List<QuestCondition>();
    public List<QuestReward> questRewards=new List<QuestReward>();

    /// <summary>
    /// This constructor only subscribes to the event; the caller must fill in the fields and
    /// conditions afterwards.
    /// </summary>
    public QuestionInstance()
    {
        MonoSingletion<QuestMesManager>.Instance.checkEvent += Check;
    }

    /// <summary>
    /// 在任务完成领取奖励后，是否要解除对应方法
    /// </summary>
    public void RemoveListener()
    {
        // QuestionManager.RemoveQuestionInstance calls this before dropping the quest. Without it
        // the event keeps a reference to the instance, and the instance keeps counting events.
        MonoSingletion<QuestMesManager>.Instance.checkEvent -= Check;
    }

    /// <summary>
    /// Called by QuestionManager.GetReward for repeatable growth quests: every condition resets and
    /// the quest returns to state 1. The event subscription stays in place, so the quest counts
    /// again at once.
    /// </summary>
    public void ResetQuestion()
    {

        for (int i = 0; i < questConditions.Count; i++)
        {
            questConditions[i].ResetCondition();
        }

        isFinish = 1;
    }

    public QuestionInstance(int _questId)
    {
        // The template arrays triggers, childQuestParams, childQuestValues and childQuestRelations
        // are read by the same index, so each must be at least as long as triggers.
        questId = _questId;
        GameQuestTemplate questTemp = GameQuestTemplateManager.GetGameQuestTemplate(questId);
        questName = questTemp.name;
        description = questTemp.desc;
        questType = questTemp.questType;
        //填入Condition数据
        //利用传入的targetQuestId 获取需要的任务条件 从questionTemplate中获取
        for (int i = 0; i < questTemp.triggers.Length; i++)
        {
            int trigger = questTemp.triggers[i];
            // With no child names in the template, every condition gets an empty name.
            string id_name = questTemp.childQuestNams==null?"": questTemp.childQuestNams[i];
            
            switch (trigger)
            {
                // Triggers 29, 55, 56 and 57 keep the template's relation index unchanged and
                // start with zero progress; nothing is seeded from game state for them.
                case (int)GameConfig.SMALLTYPES.GotItem:
                case (int)GameConfig.SMALLTYPES.GotItem_Random:
                case (int)GameConfig.SMALLTYPES.GotItem_Mapcopy:
                case (int)GameConfig.SMALLTYPES.GotItem_Gather:
                    int checkType = questTemp.childQuestParams[i];
                    int target = questTemp.childQuestValues[i];
                    int conditionId = MathTools.GetInt(trigger, checkType);
                    int relId = questTemp.childQuestRelations[i];
                    QuestCondition condition = new QuestCondition(conditionId, id_name, 0, target, i, relId);
                    condition.mainQuestId = questId;
                    questConditions.Add(condition);
                    //替换任务显示描述
                    GameItemTemplate item = ItemTemplateManager.GetGameItemTemplate(checkType);
                    if (item != null)
                    {
                        string itemName = string.Format("<color=#ffff00>{0}</color>", item.name);
                        questName = string.Format(questTemp.name, itemName);
                    }
                    break;
                default:
                    checkType = questTemp.childQuestParams[i];
                    target = questTemp.childQuestValues[i];
                    int nowAmount = 0;
                    // These triggers need no seeding; their id is just the trigger combined with
                    // checkType.
                    if (trigger == 26 || trigger == 37 || trigger == 38 || trigger == 39 || trigger == 7 || trigger == 6 || trigger == 36 || trigger == 20 || trigger == 41 || trigger == 30)
                    {
                        trigger = MathTools.GetInt(trigger, checkType);
                    }
                    else if (trigger == (int)GameConfig.SMALLTYPES.MoveStructureNearRoad)
                    {
                        // Progress starts at 1 when the structure already sits beside a road, so a
                        // target of 1 is met at creation.
                        if (GameDataManager.IsStructureNearRoad(checkType))
                        {
                            nowAmount = 1;
                        }
                        trigger = MathTools.GetInt(trigger, checkType);
                    }
                    else if (trigger == (int)GameConfig.SMALLTYPES.UnlockProduct)
                    {
                        trigger = MathTools.GetInt(trigger, checkType);
                        if (LocalDataManager.openProductIds.Contains(checkType))
                        {
                            nowAmount = 1;
                        }
                    }
                    else if (trigger == (int)GameConfig.SMALLTYPES.MapcopyFightSucc)
                    {
                        trigger = MathTools.GetInt(trigger, checkType);
                        // A map copy whose lockState is 2 counts as done, so progress jumps
                        // straight to the target.
                        MapcopyLevelInstance mcli = GameMain.player.GetMapcopy(checkType);
                        if (mcli != null && mcli.lockState == 2)
                        {
                            nowAmount = target;
                        }
                    }
                    else if (trigger == (int)GameConfig.SMALLTYPES.OnhookCount)
                    {
                        trigger = MathTools.GetInt(trigger, checkType);
                    }
                    else if (trigger == (int)GameConfig.SMALLTYPES.HasHeroCount_Quality)
                    {
                        trigger = MathTools.GetInt(trigger, checkType);
                        // Progress is seeded from the current hero count and capped at target; for
                        // example, 7 heroes with a target of 5 gives 5.
                        nowAmount = GameMain.player.GetHeroCount(checkType);
                        if (nowAmount >= target)
                        {
                            nowAmount = target;
                        }
                    }
                    else if (trigger == (int)GameConfig.SMALLTYPES.HasHeroCount_Star)
                    {
                        trigger = MathTools.GetInt(trigger, checkType);
                        nowAmount = GameMain.player.GetHeroCountByStars(checkType);
                        if (nowAmount >= target)
                        {
                            nowAmount = target;
                        }
                    }
                    else if (trigger == (int)GameConfig.SMALLTYPES.CenterLevel)
                    {
                        // The required value moves into the id and target becomes 1, so one
                        // matching event completes the condition. QuestionManager.CheckNextQuest
                        // raises a center-level event with this value right after creating the
                        // quest.
                        trigger = MathTools.GetInt(trigger, target);
                        target = 1;
                    }
                    else if (trigger == (int)GameConfig.SMALLTYPES.ProspertyCount)
                    {
                        // Triggers 43, 44 and 45 keep the bare trigger as their id. CheckMainQuest
                        // relies on those ids to treat their event amounts as absolute totals.
                        nowAmount += GameDataManager.ProsperityValue;
                        if (nowAmount >= target)
                        {
                            nowAmount = target;
                        }
                    }
                    else if (trigger == (int)GameConfig.SMALLTYPES.WaterValueCount)
                    {
                        nowAmount += GameDataManager.WaterValue;
                        if (nowAmount >= target)
                        {
                            nowAmount = target;
                        }
                    }
                    else if (trigger == (int)GameConfig.SMALLTYPES.SteamValueCount)
                    {
                        nowAmount += GameDataManager.SteamValue;
                        if (nowAmount >= target)
                        {
                            nowAmount = target;
                        }
                    }
                    else if (trigger == (int)GameConfig.SMALLTYPES.GotAreaExtended)
                    {
                        // The number of opened areas seeds progress, capped at target.
                        nowAmount += GameMain.player.OpenAreaIndex;
                        if (nowAmount >= target)
                        {
                            nowAmount = target;
                        }
                    }
                    else if (trigger == (int)GameConfig.SMALLTYPES.Upgrade)
                    {
                        // For every checkType except 53, the id is the four bytes {40, checkType,
                        // target, 0} read as an int. For example, checkType 5 and target 3 give 40
                        // + 5·256 + 3·65536 = 197928 on a little-endian platform. The level now
                        // lives in the id, so target drops to 1.
                        // QuestionManager.AddStructureUpgrade builds its event ids with the same
                        // layout.
                        if (checkType != 53)
                        {
                            byte[] idBytes = new byte[] { (byte)trigger, (byte)checkType, (byte)target, 0 };
                            trigger = System.BitConverter.ToInt32(idBytes, 0);
                            target = 1;
                            GameConfig.SMALLTYPES t = (GameConfig.SMALLTYPES)idBytes[1];
                            // Only a condition with no prerequisite is seeded here. A gated
                            // condition is seeded later, when CheckMainQuest opens it.
                            if (questTemp.childQuestRelations[i] == -1)
                            {
                                switch (t)
                                {
                                    case GameConfig.SMALLTYPES.TownHall:
                                    case GameConfig.SMALLTYPES.Tiejiangpu:
                                    case GameConfig.SMALLTYPES.TechnologyCenter:
                                    case GameConfig.SMALLTYPES.Tavern:
                                    case GameConfig.SMALLTYPES.Barrack:
                                    case GameConfig.SMALLTYPES.Bank:
                                    case GameConfig.SMALLTYPES.Depot:
                                        // Any single building of one of these types at or above
                                        // the level meets the target of 1.
                                        for (int j = 0; j < GameDataManager.buildings.Count; j++)
                                        {
                                            StructureData data = GameDataManager.buildings[j];
                                            if (data != null && data.GetBuildingTemplate().smallType == idBytes[1] && data.GetBuildingTemplate().Level >= idBytes[2])
                                            {
                                                nowAmount++;
                                                if (nowAmount >= target)
                                                {
                                                    nowAmount = target;
                                                }
                                            }
                                        }
                                        break;
                                }
                            }
                        }
                        else
                        {
                            // checkType 53 uses the plain combined id, matching the separate 53
                            // branch in QuestionManager.AddStructureUpgrade.
                            trigger = MathTools.GetInt(trigger, checkType);
                        }
                    }
                    else if (trigger == (int)GameConfig.SMALLTYPES.MakeEquip)
                    {
                        // checkType packs three bytes: b[0] is the action, b[1] the equipment part
                        // and b[2] the quality.
                        var b = System.BitConverter.GetBytes(checkType);
                        //b[2] 质量 b[1]部位 b[0] 做什么
                        byte what = b[0];
                        byte body = b[1];
                        int quality = b[2] + 100000; 
                        if (questId == 306)
                        {
                            UnityEngine.Debug.Log("lllll");
                        }
                        // With action 0 and part 10, the id is the trigger combined with quality +
                        // 100000. A zero quality byte leaves the id as the bare trigger.
                        if (what == 0 && body == 10)
                        {
                            if (quality != 100000)
                            {
                                trigger = MathTools.GetInt(trigger, quality);
                            }
                        }
                        else
                        {
                            // In every other case the id is {action, part, 0, 0}, the same layout
                            // as the {0, part} and {quality, 10} ids raised by
                            // QuestionManager.AddMakeEquip. For example, action 0 and part 2 give
                            // 512.
                            trigger = System.BitConverter.ToInt32(new byte[] { what, body, 0, 0 }, 0);
                        }
                    }
                    else if (trigger == (int)GameConfig.SMALLTYPES.GotStructure)
                    {
                        //查询哪个类型的建筑建造到了几级
                        byte type = (byte)checkType;
                        // target also packs two bytes: b[0] is the minimum level and b[1] the
                        // required count. For example, target 769 gives level 1 and count 3.
                        var b = System.BitConverter.GetBytes(target);
                        var level = b[0];
                        target = b[1]; //到几级
                        byte what = (byte)trigger;
                        // The id is {14, type, level, 0}, the layout QuestionManager.AddStructure
                        // uses. An event therefore matches only if its level byte is exactly this
                        // level.
                        trigger = System.BitConverter.ToInt32(new byte[] { what, type, level, 0 }, 0);
                        for (int j = 0; j < GameDataManager.buildings.Count; j++)
                        {
                            StructureData data = GameDataManager.buildings[j];
                            if (data != null && data.GetBuildingTemplate().smallType == type)
                            {
                                // Level 0 accepts buildings of any level. Buildings whose
                                // State_Animation is 2 are not counted.
                                if (data.GetBuildingTemplate().Level >= level || level == 0)
                                {
                                    if (data.State_Animation != 2)
                                    {
                                        nowAmount++;
                                        if (nowAmount >= target)
                                        {
                                            nowAmount = target;
                                        }
                                    }
                                }

                            }
                        }
                    }
                    int preIndex = questTemp.childQuestRelations[i];
                    if (questTemp.childQuestReward != null)
                    {
                        List<QuestReward> reward = questTemp.childQuestReward[i];
                    }
                    // The checks below move a gated condition from state 0 to 1 when its
                    // prerequisites are already claimed at creation, so the quest opens at the
                    // right step.
                    QuestCondition newCondition = new QuestCondition(trigger, id_name, nowAmount, target, i, preIndex);
                    //第二个子任务的开启条件是 第一个子任务完成 且 领取奖励 类似清理寄生虫 需要有帐篷
                    if (i == 1)
                    {
                        if (nowAmount < target)
                        {
                            // preIndex must point at an earlier condition, because only conditions
                            // 0 to i-1 are in the list yet.
                            if (preIndex > -1 && questConditions[preIndex].isGotReward())
                            {
                                if (newCondition.isUnAccept())
                                {
                                    newCondition.isFinish = 1;
                                }
                            }
                        }
                    }
                    else if (i == 2)
                    {
                        if (nowAmount < target)
                        {
                            if (preIndex > -1)
                            {
                                QuestCondition condition0 = questConditions[0];
                                QuestCondition condition1 = questConditions[1];
                                // The third condition opens only when the second depends on the
                                // first and both are claimed; 3 is the only state above 2.
                                if (condition1.preChildIndex == 0 && condition0.isFinish > 2 && condition1.isFinish > 2)
                                {
                                    if (newCondition.isUnAccept())
                                    {
                                        newCondition.isFinish = 1;
                                    }
                                }
                            }
                        }
                    }
                    newCondition.mainQuestId = questId;
                    questConditions.Add(newCondition);
                    break;
            }

        }

        //填入QuestReward数据

        QuestRewardTemplate[] temps = questTemp.rewardItems;
        if (temps != null && temps.Length > 0)
        {
            for (int i = 0; i < temps.Length; i++)
            {
                QuestRewardTemplate temp = temps[i];
                questRewards.Add(new QuestReward(temp.id, temp.count));
            }
        }
        // A growth quest with one trigger whose condition already reports state 2 starts finished,
        // so it can be claimed without any event.
        if (questTemp.triggers.Length == 1 && questConditions[0].isFinish == 2 && questTemp.questType == 2)
        {
            isFinish = 2;
        }
        MonoSingletion<QuestMesManager>.Instance.checkEvent += Check;
    }

    /// <summary>
    /// Runs in two passes per event. The first applies the event to matching conditions that are in
    /// progress. The second opens gated conditions whose predecessor is claimed. Finally it pushes
    /// every condition's state to the panel and saves.
    /// </summary>
    public void CheckMainQuest(QuestEventArgs e)
    {
        //判断是否是主线任务的已完成的id,如果是，且小于targetAmount则加1
        for (int i = 0; i < questConditions.Count; i++)
        {
            QuestCondition cdt = questConditions[i];
            // Only a condition in state 1 takes the event; unaccepted, finished or claimed
            // conditions ignore it.
            if (cdt.id == e.id && cdt.isFinish == 1)
            {
                // For ids 43, 44 and 45 the amount is an absolute total, so only a larger value
                // replaces progress (stored 30 with an event of 25 stays 30). Every other id adds
                // the amount. A negative amount can lower progress, but it is floored at 0.
                if (cdt.id == (int)GameConfig.SMALLTYPES.ProspertyCount || cdt.id == (int)GameConfig.SMALLTYPES.WaterValueCount || cdt.id == (int)GameConfig.SMALLTYPES.SteamValueCount)
                {
                    if (e.amount > cdt.nowAmount)
                    {
                        cdt.nowAmount = e.amount;
                    }
                }
                else
                {
                    cdt.nowAmount += e.amount;
                }
                if (cdt.nowAmount < 0)
                {
                    cdt.nowAmount = 0;
                }
                // Reaching the target clamps progress and marks the condition finished (state 2).
                // Its reward is then claimed through RewardChild.
                if (cdt.nowAmount >= cdt.targetAmount)
                {
                    cdt.nowAmount = cdt.targetAmount;
                    cdt.isFinish = 2;
                    if (questId == 2000)
                    {
                        task_vip_button.Instance?.RefreshState();
                    }
                    else
                    {
                        if (task_main_button.Instance != null)
                        {
                            task_main_button.Instance.FinishedChild(cdt.index);
                        }
                        task_main_button.Instance?.Modify(e.id, cdt.nowAmount);
                        // During an active guide, WaitQuestFinished carries the quest id and the
                        // finished condition's index.
                        if (UI_Guide.Instance != null && UI_Guide.Instance.isGuide)
                        {
                            EventCenter.Broadcast<int[]>(EventCenter.EventType.WaitQuestFinished, new int[] { questId, i });
                        }
                    }
                }
                else
                {
                    cdt.isFinish = 1;
                }
                Debug.Log("CheckMainQuestCheckMainQuestCheckMainQuest====e?.id:" + e?.id + "  nowamount:" + cdt?.nowAmount);
            }
            // A gated condition in state 0 opens once the condition at i - 1 has its reward
            // claimed.
            if (i>0&&cdt.preChildIndex > -1)
            {
                GameQuestTemplate questTemplate = GameQuestTemplateManager.GetGameQuestTemplate(questId);
                int trigger = questTemplate.triggers[i];
                int checkType = questTemplate.childQuestParams[i];
                int target = questTemplate.childQuestValues[i];
                QuestCondition preCdt = questConditions[i - 1];
                if (cdt.isFinish == 0 && preCdt.isGotReward())
                {
                    cdt.isFinish = 1;
                    // On opening, trigger-27 and trigger-40 conditions are seeded from the current
                    // map copy and buildings, as the constructor does for ungated ones: a cleared
                    // map copy meets the target, and each qualifying building adds one, capped at
                    // target.
                    if (trigger == (int)GameConfig.SMALLTYPES.MapcopyFightSucc)
                    {
                        MapcopyLevelInstance mcli = GameMain.player.GetMapcopy(checkType);
                        if (mcli != null && mcli.lockState == 2)
                        {
                            cdt.nowAmount = cdt.targetAmount;
                            cdt.isFinish = 2;
                        }
                    }
                    else if (trigger == (int)GameConfig.SMALLTYPES.Upgrade && checkType != 53)
                    {
                        byte structureType = (byte)checkType;
                        byte level = (byte)target;
                        GameConfig.SMALLTYPES t = (GameConfig.SMALLTYPES)structureType;
                        switch (t)
                        {
                            case GameConfig.SMALLTYPES.TownHall:
                            case GameConfig.SMALLTYPES.Tiejiangpu:
                            case GameConfig.SMALLTYPES.TechnologyCenter:
                            case GameConfig.SMALLTYPES.Tavern:
                            case GameConfig.SMALLTYPES.Barrack:
                            case GameConfig.SMALLTYPES.Bank:
                            case GameConfig.SMALLTYPES.Depot:
                                for (int j = 0; j < GameDataManager.buildings.Count; j++)
                                {
                                    StructureData data = GameDataManager.buildings[j];
                                    if (data != null && data.GetBuildingTemplate().smallType == structureType && data.GetBuildingTemplate().Level >= level)
                                    {
                                        cdt.nowAmount += 1;
                                        if (cdt.nowAmount >= cdt.targetAmount)
                                        {
                                            cdt.nowAmount = cdt.targetAmount;
                                            cdt.isFinish = 2;
                                        }
                                    }
                                }
                                break;
                        }
                    }

                }
                task_main_button.Instance?.Modify(e.id, cdt.nowAmount);
            }
        }
        // Each condition's state (0 to 3) goes to the child task panel, and claimed conditions are
        // counted. When all are claimed, the whole quest becomes finished.
        int count = 0;
        for (int i = 0; i < questConditions.Count; i++)
        {
            int f = questConditions[i].isFinish;
            if (f == 0)
            {
                //没有接,
                task_main_button.Instance?.RefreshChildTaskPanel(i, 0);
            }
            else if (f == 1)
            {
                //没有完成
                task_main_button.Instance?.RefreshChildTaskPanel(i, 1);
            }
            else if (f == 2)
            {
                //已经完成 未领取
                task_main_button.Instance?.RefreshChildTaskPanel(i, 2);
            }
            else
            {
                //已经完成领取了
                task_main_button.Instance?.RefreshChildTaskPanel(i, 3);
                count++;
            }
        }
        // Player data is saved after every main-quest event, whether or not the quest finished.
        if (count < questConditions.Count)
        {
            GameDataManager.SavePlayerData();
        }
        else
        {
            //所有的任务都已经完成囖
            isFinish = 2;
            GameDataManager.SavePlayerData();
        }
        if (isFinished())
        {
            task_main_button.Instance?.RfreshMainQuestPanel();
        }
    }

    public void CheckOtherQuest(QuestEventArgs e)
    {
        // Daily and growth quests track only their first condition, and the quest's own state
        // mirrors it. Claimed quests ignore all events.
        QuestCondition cdt = questConditions[0];
        if (cdt.isFinish == 3 || isFinish == 3) return;
        if (questId == 306)
        {
            Debug.Log("kkkk");
        }
        if (cdt.id == e.id)
        {
            // Amounts are summed and floored at 0. Reaching the target finishes both the condition
            // and the quest and refreshes the ship state.
            cdt.nowAmount += e.amount;
            if (cdt.nowAmount < 0)
            {
                cdt.nowAmount = 0;
            }
            if (cdt.nowAmount >= cdt.targetAmount)
            {
                cdt.nowAmount = cdt.targetAmount;
                cdt.isFinish = 2;
                isFinish = 2;
                GameDataManager._youlun?.RefreshShipState();
            }
            else
            {
                cdt.isFinish = 1;
                isFinish = 1;
            }
        }
        // A finished quest writes its id into the shared event args, so the caller can read which
        // quest completed. Each quest finished by the same event overwrites that field in turn.
        if (isFinish == 1 || cdt.isFinish == 1)
        {
            return;
        }
        e.questID = this.questId;
    }

    /// <summary>
    /// Handler for checkEvent. It skips quests that are already finished and events whose id
    /// matches no condition, then dispatches by questType.
    /// </summary>
    public void Check(object sender, QuestEventArgs e)
    {
        if (isFinish == 2)
        {
            return;
        }
        //判断是否触发任务类型的条件
        int count = 0;
        foreach (var item in questConditions)
        {
            if (item.id == e.id)
            {
                count++;
            }
        }
        if (count == 0)
            return;
        if (questType == 0)
        {
            CheckMainQuest(e);
        }
        else //对于日课and成长任务
        {
            CheckOtherQuest(e);
        }
    }

    /// <summary>
    /// 检查任务完成情况
    /// </summary>
    /// <param name="e">事件</param>
    public void Check(QuestEventArgs e)
    {
        // Unlike the handler overload, this one does not filter by condition id. For a main quest,
        // CheckMainQuest still runs its opening pass, panel refresh and save for any event.
        if (isFinish == 2)
        {
            return;
        }
        if (questType == 0)
        {
            CheckMainQuest(e);
        }
        else //对于日课and成长任务
        {
            CheckOtherQuest(e);
        }
    }
    /// <summary>
    /// The daily payout goes through QuestionManager.GetRewardForDaily, which finds the quest among
    /// the player's daily quests rather than in the manager's dictionary.
    /// </summary>
    public void RewardForDaily()
    {
        QuestEventArgs e = new QuestEventArgs();
        e.questID = questId;
        MonoSingletion<QuestionManager>.Instance.GetRewardForDaily(e);
    }
    /// <summary>
    /// QuestionManager.GetReward pays questRewards only if this quest is registered in its
    /// dictionary. It then resets, drops or chains the quest according to its type.
    /// </summary>
    public void Reward()
    {
        QuestEventArgs e = new QuestEventArgs();
        e.questID = questId;
        MonoSingletion<QuestionManager>.Instance.GetReward(e);

    }

    

    public void RewardChild(int index)
    {
        // Rewards come from the template's childQuestReward list at index. Each is sent as a child
        // reward event whose questID is the condition's id, not the quest id.
        List<QuestReward> rewards = GameQuestTemplateManager.GetGameQuestTemplate(questId).childQuestReward[index];
        for (int i = 0; i < rewards.Count; i++)
        {
            QuestReward reward = rewards[i];
            QuestEventArgs e = new QuestEventArgs();
            e.id = reward.id;
            e.amount = reward.amount;
            e.questID = questConditions[index].id;
            MonoSingletion<QuestionManager>.Instance.GetChildReward(e);
        }
        //检查是否已经可以更改为第二个任务
        int count = 0;
        // The tally counts only state 3, so it reaches the total only if the condition at index
        // was marked claimed before this call.
        for (int i = 0; i < questConditions.Count; i++)
        {
            if (questConditions[i].isFinish == 3) count++;
        }
        if (count < questConditions.Count)
        {
            int nextIndex = index + 1;
            if (nextIndex < questConditions.Count)
            {
                // While conditions remain unclaimed, the next one is reviewed so it can open, and
                // the VIP or main panel is refreshed.
                questConditions[nextIndex].ReviewCondition();
            }
            if(questId==2000&&task_vip_button.Instance!=null)
            {
                task_vip_button.Instance.CheckNextQc();
            }
            else
            {
                task_main_button.Instance.RfreshMainQuestPanel();
            }
        }
        else
        {
            // state 3 已经领取完全部任务奖励
            bool startedVipGuide = false;
            // With everything claimed, quest 2000 closes the VIP button and starts guide 33. After
            // that the quest finishes and its main-type successor is created.
            if (questId == 2000 && task_vip_button.Instance != null)
            {
                startedVipGuide = true;
                UIManager.Instance.CloseUI(nameof(task_vip_button));
                UIManager.Instance.OpenUI(nameof(UI_Guide));
                UI_Guide.Instance.guideProgress = new GuideProgress() { currentGuideId = 33 };
                MtaForGame.TrackBeginGuide(3);
                UI_Guide.Instance.StartGuide(UI_Guide.Instance.guideProgress.currentGuideId);
            }
            isFinish = 2;
            CheckNextMainQuest();
            if (!startedVipGuide)
            {
                task_main_button.Instance.RfreshMainQuestPanel();
            }
        }
        GameDataManager.SavePlayerData();
    }

    /// <summary>
    /// Creates the first main-type template whose preQuestId is this quest and sets it as the
    /// player's main quest. Only one successor is taken; if several match, dictionary iteration
    /// order decides which. Unlike QuestionManager.CheckNextQuest, it does not register the new
    /// quest with the manager.
    /// </summary>
    public void CheckNextMainQuest()
    {
        //判断这里的questId是否是某个任务的preId，并记录这个任务
        foreach (var item in GameQuestTemplateManager.questtemplates.Values)
        {
            if (item.preQuestId == questId && item.questType == 0)
            {
                MtaForGame.TrackBeginMainTask(item.id);
                QuestionInstance newQuestIns = new QuestionInstance(item.id);
                GameMain.player.SetMainQuest(newQuestIns);
                return;
            }
        }
    }
    public bool isFinished()
    {
        if (isFinish == 2) return true;
        return false;
    }

    public bool isGotReward()
    {
        if (isFinish == 3) return true;
        return false;
    }

    public bool isUnFinished()
    {
        if (isFinish == 1) return true;
        return false;
    }
    public bool isUnAccept()
    {
        if (isFinish == 0) return true;
        return false;
    }
}
