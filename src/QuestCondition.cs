/// <summary>
/// Holds quest rewards as id and amount pairs, and quest conditions that track progress toward a
/// target. A condition with a predecessor (preChildIndex above -1) waits in state 0 until
/// ReviewCondition opens it. A condition without one starts in state 1, and either becomes 2 once
/// nowAmount reaches targetAmount.
/// </summary>
public class QuestReward
{
    public int id;
    public int amount;

    public QuestReward() { }

    public QuestReward(int _id, int _amount)
    {
        id = _id;
        amount = _amount;
    }
}

public class QuestCondition
{
    public int id;
    public string name;
    public int nowAmount;
    public int targetAmount;
    public int index;
    public int preChildIndex;
    public int mainQuestId;
    /// <summary>
    /// 0未接受 1未完成 2已完成 3已领取奖励
    /// </summary>
    public int isFinish;
    public bool isNew = true;

    public QuestCondition() { }

    public QuestCondition(int _id, string _name, int _nowAmount, int _target, int _index, int _preChildIndex)
    {
        id = _id;
        name = _name;
        nowAmount = _nowAmount;
        targetAmount = _target;
        index = _index;
        preChildIndex = _preChildIndex;
        // For example, nowAmount 5 and target 5 give 2 even with a predecessor. Amount 1, target 5
        // and preChildIndex 0 give 0; the same with preChildIndex -1 gives 1.
        isFinish = nowAmount >= targetAmount ? 2 : preChildIndex > -1 ? 0 : 1;
    }

    public void ResetCondition()
    {
        nowAmount = 0;
        isFinish = preChildIndex > -1 ? 0 : 1;
    }

    /// <summary>
    /// 前置子任务领取奖励后开启本子任务，已达成目标的直接完成
    /// </summary>
    public void ReviewCondition()
    {
        // Only unaccepted conditions change here, so finished or rewarded states stay as they are.
        if (isFinish == 0)
        {
            isFinish = nowAmount >= targetAmount ? 2 : 1;
        }
    }

    public int GetNowAmount() { return nowAmount; }
    public int GetTargetAmount() { return targetAmount; }
    public bool isNewQuest() { return isNew; }
    public void SetNewQuestFalse() { isNew = false; }
    public bool isUnAccept() { return isFinish == 0; }
    public bool isUnFinished() { return isFinish == 1; }
    public bool isFinished() { return isFinish == 2; }
    public bool isGotReward() { return isFinish == 3; }
}
