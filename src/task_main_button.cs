/*
 * Shows one quest's sub-quests (at most three slots) and reveals them with a small state machine.
 * Init and SetTaskInfo fill each slot's portrait, name, progress, target icon and claim buttons.
 * With autoPlayAnim set, SetState steps through the slots: a DOTween slide-in of each portrait,
 * whose callback moves on, then a show and hide animation of that slot's detail panel, which
 * Update polls until the clip ends. ClickChildHead and Click_GetReward react to taps, adding
 * tutorial hints, a bag-space check and the hand-off to the guide. All methods share the current
 * QuestionInstance in ins and the step number in QuestAnimationState.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using System;
using System.Collections.Generic;

using StructConfig;

public class task_main_button : UIBase {
    public const string UINAME = "task_main_button";
    /// <summary>
    /// Only the first instance to run Awake sets this; later instances leave it pointing at the
    /// first one.
    /// </summary>
    public static task_main_button Instance;
    /// <summary>
    /// Read by GetBtnBacSprite, which uses index 0 as the default, index 1 for new quests in state
    /// 1 and index 2 for state 2, so the array needs at least three sprites.
    /// </summary>
    public Sprite[] mainBtnSprites;
    /// <summary>
    /// Tasks and the other per-slot arrays below are indexed by a sub-quest's index (0 to 2), so
    /// their slots must be in the same order as the index values of the quest conditions.
    /// </summary>
    public GameObject[] Tasks;

    public GameObject[] TasksOverview;
    public GameObject[] Panel_Rewards;
    public GameObject backMask;

    public Animator[] getBtnsAnimators;
    public Button[] Btns_ShowRewards;
    public Animator[] animators_questPanel;
    public GameObject[] headObjs;

    /// <summary>
    /// These are Animator state names passed to CrossFade and must match states in the button and
    /// panel controllers.
    /// </summary>
    private string btnget_animatorname_normal = "get_btn_normal";
    private string btnget_animatorname_appear = "get_btn_appear";
    private string btnget_animatorname_goback = "get_btn_back";
    private string anim_showchildquestpanel_unfinished= "task_bg_appear";
    private string anim_showchildquestpanel_finished= "complete_appear";
    private string anim_hidechildquestpanel_finished= "task_bg_disappear";

    /// <summary>
    /// Indexed by the animation state number only for the log line in SetState, so any state passed
    /// to SetState must lie between 0 and 9.
    /// </summary>
    private string[] statenames = { "无状态", "显示头像1动画", "显示头像2动画", "显示头像3动画", "显示任务详情1动画", "隐藏任务详情1动画", "显示任务详情2动画", "隐藏任务详情2动画", "显示任务详情3动画", "隐藏任务详情3动画" };

    /// <summary>
    /// While true, SetTaskInfo and SetHeadState hide get buttons and portraits so the animation
    /// sequence can reveal them; Init clears it after its pass.
    /// </summary>
    public bool openFirst = true;
    QuestionInstance ins;          
    /// <summary>
    /// 0 means idle, 1 to 3 slide in portraits 1 to 3, and 4 to 9 are show/hide pairs of the three
    /// detail panels; tween callbacks advance 1 to 3 and Update polls 4 to 9.
    /// </summary>
    private int QuestAnimationState;
    const int STATE_SHOWHEAD1 = 1;
    const int STATE_SHOWHEAD2 = 2;
    const int STATE_SHOWHEAD3 = 3;

    const int STATE_SHOW_CHILDPANEL_1 = 4;
    const int STATE_HIDE_CHILDPANEL_1 = 5;
    const int STATE_SHOW_CHILDPANEL_2 = 6;
    const int STATE_HIDE_CHILDPANEL_2 = 7;
    const int STATE_SHOW_CHILDPANEL_3 = 8;
    const int STATE_HIDE_CHILDPANEL_3 = 9;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

	// Use this for initialization
	void Start ()
    {
        // A crossfade with zero duration on layer 0 snaps each get button straight to its normal
        // state instead of blending.
        for(int i = 0; i < getBtnsAnimators.Length; i++)
        {
            getBtnsAnimators[i].CrossFade(btnget_animatorname_normal, 0, 0);
        }

        for (int i = 0; i < Panel_Rewards.Length;i++)
        {
            Panel_Rewards[i].SetActive(false);
        }

        for (int i = 0; i < TasksOverview.Length; i++)
        {
            TasksOverview[i].SetActive(false);
        }
        // The close button runs the same handler as a tap on the back mask.
        btnClose_Back.onClick.AddListener(Click_CloseOverviewPanel);
    }


    public void InitNextQuest(QuestionInstance questIns , bool autoPlayAnim = false)
    {
        // Forcing openFirst makes this Init pass hide the portraits and get buttons, so a new
        // quest starts hidden and only the animation shows them.
        openFirst = true;
        Init(questIns, autoPlayAnim);
    }
    /// <summary>
    ///当前页面初始化显示初始化，从点击头像切换当前页面显示详细信息的时候，不要调用此方法
    /// 仅用于页面初始化和完成最后一个子任务的切换到显示下一个任务的时候，调用此方法
    /// </summary>
    public void Init(QuestionInstance questIns, bool autoPlayAnim = false)
    {
        this.ins = questIns;
        List<QuestCondition> cons = questIns.questConditions;
        int count = cons.Count;
        for (int i = 0; i < Tasks.Length; i++)
        {

            // Slots beyond the condition count are hidden; slots within it are set again by
            // SetTaskInfo, which picks its slot from cons[i].index rather than from i.
            Tasks[i].SetActive((i < count));

           if (i < count)
            {
                SetTaskInfo(cons[i]);
            }
        }

        // Starting at state 1 runs the whole sequence: portrait 1, panel 1 show and hide, then
        // portrait 2, and so on until state 0.
        if (autoPlayAnim)
        {
            SetState(STATE_SHOWHEAD1);
        }
        // Later calls such as the one from ClickChildHead run with openFirst false, so buttons
        // keep their current animation instead of being hidden.
        openFirst = false;
    }



    /// <summary>
    /// 设置当前的头像显示状态
    /// </summary>
    /// <param name="qc"></param>
    public void SetTaskInfo(QuestCondition qc)
    {
        int index = qc.index;
        GameObject task = Tasks[index];
        Transform taskTransform = task.transform;
        bool show = false;
        QuestCondition preChildCon = null;
        // The prerequisite is looked up only for slots after the first, so a first slot whose
        // preChildIndex is not -1 ends up with show false.
        if (qc.index > 0 && qc.preChildIndex > -1)
        {
            preChildCon = ins.questConditions[qc.preChildIndex];
        }
        if (qc.index == 0 || qc.index == 1)
        {
            // Slots 0 and 1 show when they have no prerequisite or their prerequisite's reward is
            // claimed, e.g. slot 1 with preChildIndex 0 shows only after slot 0 is rewarded.
            if (qc.preChildIndex == -1 || (qc.index > 0 && qc.preChildIndex > -1 && preChildCon != null && preChildCon.isGotReward()))
            {
                show = true;
            }
        }
        else if (qc.index == 2)
        {
            // Slot 2 follows its prerequisite chain: with preChildIndex 1 and slot 1 depending on
            // slot 0, both slots 0 and 1 must be rewarded; with preChildIndex 0 only slot 0 must
            // be; with -1 it always shows.
            QuestCondition cond1 = ins.questConditions[0];
            QuestCondition cond2 = ins.questConditions[1];
            if (qc.preChildIndex == 1)
            {
                if (cond2.preChildIndex == -1)
                {
                    if (cond2.isGotReward())
                    {
                        show = true;
                    }
                }
                else if (cond2.preChildIndex == 0)
                {
                    if (cond1.isGotReward() && cond2.isGotReward())
                    {
                        show = true;
                    }
                }
            }
            else if (qc.preChildIndex == 0)
            {
                if (cond1.isGotReward())
                {
                    show = true;
                }
            }
            else if (qc.preChildIndex == -1)
            {
                show = true;
            }
        }
        Debug.Log(">>>>>>>>>>>>>>>>>>>>ChildIndex=" + qc.index + " rewarded= " + (!qc.isGotReward()) + "  canshow = " + show);
        // This overrides the earlier toggle in Init: a slot is visible only if its reward is not
        // yet claimed and its prerequisites allow it.
        Tasks[index].SetActive(!qc.isGotReward() && show);

        GameQuestTemplate qt = GameQuestTemplateManager.GetGameQuestTemplate(ins.questId);

        #region 设置头像信息
        // Portrait, background sprite and portrait tap handler are set in SetHeadState, which
        // FinishedChild also calls alone.
        SetHeadState(qc);


        #endregion
        #region 设置悬浮信息
        //新任务的NEW状态
        taskTransform.GetChild(2).GetChild(3).gameObject.SetActive(qc.isNewQuest() && qc.isUnFinished());

        //GetBtn
        Button getBtn = getBtnsAnimators[index].transform.GetChild(1).GetComponent<Button>();
        // The child objects are reached by fixed positions, so reordering children in the prefab
        // breaks these lookups.
        SetText(getBtnsAnimators[index].transform, 0, 0, TextConstant.taskui_btnstate_get);
        // Listeners are cleared first because this method runs on every refresh; without it each
        // call would add another Click_GetReward handler.
        getBtn.onClick.RemoveAllListeners();
        // index is a local copy, so each slot's closure claims its own sub-quest.
        getBtn.onClick.AddListener(() => { Click_GetReward(index); });
        // On the first pass the button is hidden; CheckGetBtnState shows it later during the
        // animation.
        if (openFirst)
        {
 
            getBtnsAnimators[index].gameObject.SetActive(false);
        }
        else
        {
            //设置GetBtn的动画状态
            string btn_anim_name = this.btnget_animatorname_normal;
            // A finished sub-quest gets the appear animation so its claim button stands out; any
            // other state uses the normal one.
            if (qc.isFinished())
            {
                btn_anim_name = this.btnget_animatorname_appear;
            }
            else
            {
                btn_anim_name = this.btnget_animatorname_normal;
            }
            getBtnsAnimators[index].CrossFade(btn_anim_name, 0, 0);
        }

        // Two name texts are shared by the same name string, and only the one matching the
        // finished state stays active.
        Text finishedNameText = task.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>();
        Text unfinishedNameText = task.transform.GetChild(1).GetChild(0).GetChild(1).GetComponent<Text>();
        finishedNameText.gameObject.SetActive(qc.isFinished());
        unfinishedNameText.gameObject.SetActive(!qc.isFinished());
        // childQuestNams needs one entry for every sub-quest index in use.
        string[] childNames = qt.childQuestNams;
        finishedNameText.text = childNames[qc.index];
        unfinishedNameText.text = childNames[qc.index];
        #endregion

        #region 设置物品
        // A null or empty entry, or no array at all, means no item icon for this slot.
        string itemIconId = qt.childTargetItemIcons == null ? null : qt.childTargetItemIcons[index];
        bool hasItemIcon = itemIconId != null && !itemIconId.Equals("");

        // Both layouts get the same target icon, but only one is active: item0 when an item icon
        // exists, item1 otherwise.
        Sprite icon = ResourcesManager.LoadIconSprite(qt.childTargetIcons[index]);
        Transform item0 = task.transform.GetChild(1).GetChild(0).GetChild(2);
        Transform item1 = task.transform.GetChild(1).GetChild(0).GetChild(3);
        SetImage(item0, 0, icon);
        SetImage(item1, 0, icon);

        item0.gameObject.SetActive(hasItemIcon);
        item1.gameObject.SetActive(!hasItemIcon);

        // Progress reads as current/target, e.g. "3/5" when three of five are done, and is written
        // to both layouts.
        string progress = string.Format("{0}/{1}",qc.GetNowAmount(), qc.GetTargetAmount());
        SetText(item0, 3, progress);
        SetText(item1, 1, progress);//子任务目标完成度
        if (hasItemIcon)
        {
            Sprite itemSprite = ResourcesManager.LoadIconSprite(itemIconId);
            SetImage(item0, 2, itemSprite);
        }
        Button reward = Btns_ShowRewards[index];
        #endregion
        // A second claim button inside the detail area; like the first, its listeners are reset
        // and it is shown only when finished.
        Button detailGetBtn = task.transform.GetChild(1).GetChild(0).GetChild(5).GetComponent<Button>();
        SetText(detailGetBtn.transform, 0, TextConstant.taskui_btnstate_get);
        detailGetBtn.onClick.RemoveAllListeners();
        detailGetBtn.onClick.AddListener(() => { Click_GetReward(index); });
        detailGetBtn.gameObject.SetActive(qc.isFinished());
        task.transform.GetChild(1).GetChild(0).GetChild(6).gameObject.SetActive(qc.isFinished());
        


    }
    public void SetHeadState(QuestCondition qc)
    {

        int index = qc.index;
        GameObject task = Tasks[index];
        Transform taskTransform = task.transform;
        GameQuestTemplate qt = GameQuestTemplateManager.GetGameQuestTemplate(ins.questId);

        // The raw isFinish value is passed as the state, so the background sprite follows the same
        // numbers that the rest of the class checks.
        Sprite btnBacSprite = GetBtnBacSprite(qc.isFinish, qc);
        SetImage(taskTransform, 2, 1, btnBacSprite);
        #region 设置头像信息
        // The portrait is replaced only when the template has an icon for this slot; otherwise the
        // previous sprite remains.
        if (qt.childNpcIcons != null && qt.childNpcIcons.Length > index)
        {
            Sprite headIcon = ResourcesManager.LoadIconSprite(qt.childNpcIcons[index]);
            SetImage(taskTransform, 2, 1, 0, headIcon);
        }
        Button headBtn = task.transform.GetChild(2).GetChild(1).GetComponent<Button>();
        headBtn.onClick.RemoveAllListeners();
        headBtn.onClick.AddListener(() => { ClickChildHead(index); });
        // Portraits start hidden on a first pass; PlayHeadAnim activates them as they slide in.
        if (openFirst)
        {
            headObjs[index].SetActive(false);
        }
        #endregion
    }
    /// <summary>
    /// 显示物品的奖励
    /// </summary>
    /// <param name="childIndex"></param>
    public void ShowRewardsPanel(int childIndex)
    {
        // Only the popup of the requested slot stays visible; the others are hidden.
        for (int i = 0; i < Panel_Rewards.Length; i++)
        {
            Panel_Rewards[i].SetActive(i == childIndex);
        }

        SetText(Panel_Rewards[childIndex].transform, 1, 0, TextConstant.ui_taskmain_rewardtitle);
        // childQuestReward is indexed by slot, so the template needs a reward list for every slot
        // shown.
        List<QuestReward> rewards = GameQuestTemplateManager.GetGameQuestTemplate(ins.questId).childQuestReward[childIndex];
        // The popup has exactly two entry objects, so any rewards after the second are not shown.
        for (int j = 0; j < 2; j++)
        {
            GameObject rewardEntry = Panel_Rewards[childIndex].transform.GetChild(1).GetChild(1).GetChild(j).gameObject;
            rewardEntry.SetActive((j < rewards.Count));
            if (j < rewards.Count)
            {
                QuestReward reward = rewards[j];
                GameItemTemplate templ = ItemTemplateManager.GetGameItemTemplate(reward.id);
                Text nameText = rewardEntry.transform.GetChild(2).GetComponent<Text>();
                // The quality's format string wraps the item name, giving the name the color of
                // its quality.
                string qualityName = string.Format(GameConfig.QualityColor[templ.quality], templ.name);
                nameText.text = qualityName;

                // The outline color is set only when the name text has an Outline component.
                Outline outLine = nameText.GetComponent<Outline>();
                if (outLine)
                {
                    Color outlinecolor;
                    ColorUtility.TryParseHtmlString(GameConfig.QualityOutlineColor[templ.quality], out outlinecolor);
                    outLine.effectColor = outlinecolor;
                }
                // The amount is shown with an "x" prefix, e.g. "x5".
                rewardEntry.transform.GetChild(1).GetComponent<Text>().text = "x" + reward.amount;
                rewardEntry.transform.GetChild(0).GetComponent<Image>().sprite = ResourcesManager.LoadIconSprite(templ.icon);
            }
        }
    }

    /// <summary>
    /// 关闭子任务的奖励详情
    /// </summary>
    public void PointerUp_ShowChildRewardsInfo()
    {
        for (int i = 0; i < Panel_Rewards.Length; i++)
        {
            Panel_Rewards[i].SetActive( false);
        }
    }
    /// <summary>
    /// state 0 未完成 1未领取 2已完成
    /// </summary>
    /// <param name="state"></param>
    /// <param name="qc"></param>
    /// <returns></returns>
    Sprite GetBtnBacSprite(int state, QuestCondition  qc)
    {
        // State 1 picks the new-quest sprite while the quest is new and the default afterwards;
        // state 2 picks the third sprite; every other value falls back to the default.
        if (state == 1)
        {
            if (qc.isNewQuest())
            {
                return mainBtnSprites[1];
            }
            return mainBtnSprites[0];
        }
        else if (state == 2)
        {
            return mainBtnSprites[2];
        }
        return mainBtnSprites[0];
    }

    /// <summary>
    /// 点击任务头像响应
    /// </summary>
    /// <param name="index"></param>
    public void ClickChildHead(int index)
    {
        // The hint is checked first, then the new flag is cleared, so the following Init pass can
        // hide the NEW marker before the overview opens.
        CheckQuestGuide(index);

        Debug.Log(">>>>>>>>>>>>>>>>>:" + index);
        if (ins.questConditions[index] != null)
        {
            ins.questConditions[index].SetNewQuestFalse();
        }
        // Init runs here with openFirst false, so buttons and portraits stay visible and only the
        // slot contents refresh.
        Init(ins);
        ShowChildOverviewContent(index);
        backMask.SetActive(true);
    }

    public void CheckQuestGuide(int childIndex)
    {
        // Hints appear only while the player is in the guided quest phase and only for sub-quests
        // that are still unfinished; the quest id and slot index choose which tutorial to open.
        if (GameMain.player.IsGuideQuestion)
        {
            QuestCondition condition = ins.questConditions[childIndex];
            int questId = ins.questId;
            if (condition.isUnFinished())
            {
                if (questId == 1)
                {
                    if (childIndex == 0)
                    {
                        UI_teach_position.Show(StructureTemplateManager.GetBuildingTemplateWithSmallType(GameConfig.SMALLTYPES.Farm));
                    }
                    else if (childIndex == 1)
                    {
                       UI_teach.ShowCreateRoad();
                    }
                    else if (childIndex == 2)
                    {
                        UI_teach.ShowEditMode();
                    }                  
                }
                else if (questId == 2)
                {
                    if (childIndex == 0)
                    {
                        UI_teach_position.Show(StructureTemplateManager.GetBuildingTemplateWithSmallType(GameConfig.SMALLTYPES.Food));
                    }
                    else if (childIndex == 1)
                    {
                        UI_teach_position.Show(StructureTemplateManager.GetBuildingTemplateWithSmallType(GameConfig.SMALLTYPES.CakeShop));
                    }
                }
                else if (questId == 4)
                {
                    if (childIndex == 0)
                    {
                        UI_teach_position.Show(StructureTemplateManager.GetBuildingTemplateWithSmallType(GameConfig.SMALLTYPES.Bank));
                    }
                }
                else if (questId == 21)// 第三章任务1-创建兵营(221)
                {
                    if (childIndex == 0)
                    {
                        UI_teach_position.Show(StructureTemplateManager.GetBuildingTemplateWithSmallType(GameConfig.SMALLTYPES.Barrack));
                    }
                }
                else if (questId == 23)// 第三章任务3-侦察(223)
                {
                    if (childIndex == 1)
                    {
                        UI_teach_herohouse.Show();
                    }
                }
                else if (questId == 24)// 第三章任务4-使用武器和盔甲（flag_3）
                {
                    if (childIndex == 0)
                    {
                        UI_teach_weapon.Show();
                    }
                    else if (childIndex == 2)
                    {
                        UI_teach_Armor.Show();
                    }
                }
                else if (questId == 25)// 第三章任务5-挂机（flag_3）
                {
                    if (childIndex == 0)
                    {
                        UI_teach_Fight_HangUp.Show(true);
                    }
                    else if (childIndex == 1)
                    {
                        UI_teach_Fight_HangUp.Show(false);
                    }
                }
                else if (questId == 26)// 第三章任务6-捐赠（id=142）
                {
                    if (childIndex == 0)
                    {
                        UI_teach_position.Show(StructureTemplateManager.GetBuildingTemplateWithSmallType(GameConfig.SMALLTYPES.Museum));
                    }
                }
            }
        }
    }

    #region 头像点击显示详细部分
    public void ShowChildOverviewContent(int index)
    {
        for (int i = 0; i < TasksOverview.Length; i++)
        {
            // Only the tapped slot's overview stays active; the back mask then catches the tap
            // that closes it.
            TasksOverview[i].SetActive(i == index);
        }

        // The get button plays its back animation while the detail panel plays its appear
        // animation.
        this.getBtnsAnimators[index].CrossFade(btnget_animatorname_goback, 0, 0);
        this.animators_questPanel[index].CrossFade(anim_showchildquestpanel_unfinished, 0, 0);
    }


    /// <summary>
    /// 点击遮罩隐藏头像动画
    /// </summary>
    public void Click_CloseOverviewPanel()
    {

        backMask.SetActive(false);
        // openIndex stays 0 if no overview is active, and with several active the last one wins.
        int openIndex = 0;
        for (int i = 0; i < TasksOverview.Length; i++)
        {
            if (TasksOverview[i].activeSelf)
            {
                openIndex = i;
            }
            TasksOverview[i].SetActive(false);
        }

        QuestCondition qc = this.ins.questConditions[openIndex];
        // The closed slot's get button goes back to appear if finished and to normal otherwise, as
        // in SetTaskInfo.
        bool finished = qc.isFinished();

        string btn_anim_name = this.btnget_animatorname_normal;

        if (finished)
        {
            btn_anim_name = this.btnget_animatorname_appear;
        }
        else
        {
            btn_anim_name = this.btnget_animatorname_normal;
        }

        this.getBtnsAnimators[openIndex].CrossFade(btn_anim_name, 0, 0);
    }
    #endregion

    #region 领取任务
    public void Click_GetReward(int childIndex)
    {
        Debug.Log("Click_GetReward----------------:" + childIndex);
        
        QuestCondition qc  = ins.questConditions[childIndex];
        // A sub-quest that is not yet accepted shows the reminder with its prerequisite as a
        // 1-based number, e.g. preChildIndex 0 shows as 1.
        if (qc.isUnAccept())
        {
            UIManager.Instance.ShowRemind(string.Format(TextConstant.QuestNeedFinishPreQuestHint, qc.preChildIndex + 1));
            return;
        }
        // A second claim of the same sub-quest returns without a message.
        if (qc.isGotReward())
        {
            return;
        }
        List<QuestReward> rewards = GameQuestTemplateManager.GetGameQuestTemplate(ins.questId).childQuestReward[childIndex];

        List<OnhookGrid> getitems = new List<OnhookGrid>();
        for (int j = 0; j < rewards.Count; j++)
        {
            QuestReward reward = rewards[j];
            GameItemTemplate templ = ItemTemplateManager.GetGameItemTemplate(reward.id);
            // Rewards with id 270 or 269, or with item type 10, are left out of the bag-space
            // check; all others go into the list tested against the bag.
            if (reward.id == 270
                || reward.id == 269
                || templ.itemType == 10)
                continue;
            else
            {
                OnhookGrid onhook = new OnhookGrid()
                {
                    itemId = reward.id,
                    count = reward.amount,
                };
                getitems.Add(onhook);
            }
        }

        // When CheckBagIsFull returns false the reminder is shown and nothing is claimed, so the
        // state stays unchanged.
        if (!GameMain.player.bag.CheckBagIsFull(getitems))
        {
            UIManager.Instance.ShowRemind(TextConstant.BagIsFull);
            return;
        }
   
        // isFinish 3 is written before the refresh, so SetTaskInfo sees the claimed state.
        qc.isFinish = 3;

        RefreshChildItemState(childIndex);
        // The slot is hidden explicitly after the refresh.
        Tasks[childIndex].SetActive(false);
        // The combat guide starts only if it has not run yet, on quest 26, after slot 1 is
        // claimed.
        if (GameMain.player.isFightGuided == 0 && ins.questId == 26 && childIndex == 1)//26捐赠   领取完第二个奖励，开始战斗向导
        {
            if (UI_Friends_visit.Instance != null)
            {
                UIManager.Instance.CloseUI("UI_Friends_visit");
            }
            UIManager.Instance.OpenUI("UI_Guide");
            // With no saved progress, a new one starts at guide 31; saved progress resumes from
            // its current guide.
            if (UI_Guide.Instance.guideProgress == null)
            {
                UI_Guide.Instance.guideProgress = new GuideProgress();
                UI_Guide.Instance.guideProgress.currentGuideId = 31;
                MtaForGame.TrackBeginGuide(1);
            }
            UI_Guide.Instance.StartGuide(UI_Guide.Instance.guideProgress.currentGuideId);
        }
        // RewardChild runs last, after the bag check, the state change and the guide hand-off.
        ins.RewardChild(childIndex);
    }

    public void PointerDown_ShowRewardPanel(int index)
    {
        Debug.Log("ClickShowRewardPanel====:"+index);
        ShowRewardsPanel(index);
    }

    #endregion


    /// <summary>
    /// Redraws only one slot, without starting any animation.
    /// </summary>
    public void RefreshChildItemState(int childIndex)
    {
        QuestCondition qc = ins.questConditions[childIndex];
        SetTaskInfo(qc);
    }



    

 

    public void Modify(int id,int amount)
    {
    }


    public void RefreshChildTaskPanel(int childIndex,int isFinish)
    {
    }

    /// <summary>
    /// 包括roadid升级都走这里，刷新页面时，其他类型目标没完成之前，走增长动画
    /// </summary>
    public void RfreshMainQuestPanel()
    {
      
        Debug.Log(">>>>>>>>>>>>>:RfreshMainQuestPanel");
        // Nothing happens before a quest has been set by Init.
        if (this.ins == null)
        {
            return;
        }
        // Redraws every slot with openFirst set and restarts the reveal sequence from state 1.
        InitNextQuest(this.ins, true);
    }

    public void SetMainTaskContent(QuestionInstance quest)
    {
    }

    public void FinishedChild(int childIndex)
    {
        GameQuestTemplate qt = GameQuestTemplateManager.GetGameQuestTemplate(ins.questId);
        QuestCondition childqc = ins.questConditions[childIndex];
        // The portrait is updated on every call, even when the sub-quest is not in state 2.
        SetHeadState(childqc);

        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>FinishChild<<<<childIndex = " + childIndex + "  isFinish = " + childqc.isFinish);
        // Only state 2 goes on to redraw the slot and play its panel.
        if (childqc.isFinish != 2)
        {
            return;
        }
        SetTaskInfo(childqc);
        // Each slot has a show/hide pair, so slot 0 maps to state 4, slot 1 to 6 and slot 2 to 8.
        this.SetState(STATE_SHOW_CHILDPANEL_1 + childIndex * 2);
    }
    public void ShowQuestPanel(int childIndex, int finishedState)
    {
        for (int i = 0; i < TasksOverview.Length; i++)
        {
            TasksOverview[i].SetActive(i == childIndex);
        }
        // The panel's animator object is activated before CrossFade so the clip can play.
        if (!animators_questPanel[childIndex].gameObject.activeSelf)
        {
            animators_questPanel[childIndex].gameObject.SetActive(true);
        }
        string anim_state = anim_showchildquestpanel_unfinished;
        // State 2 plays the complete clip and shows the slot's child 6; other states play the
        // unfinished clip.
        if (finishedState == 2)
        {
            anim_state = anim_showchildquestpanel_finished;
            //已完成显示领取按钮
            Tasks[childIndex].transform.GetChild(1).GetChild(0).GetChild(6).gameObject.SetActive(true);
        }
        this.animators_questPanel[childIndex].CrossFade(anim_state, 0, 0);
    }

    public void Update()
    {
        // Polling each frame lets the panel states 4 to 9 move on once their clip has played
        // through.
        UpdateQuestState();
    }


    public void CheckGetBtnState(QuestCondition qc)
    {
        
        GameObject gameObj = this.getBtnsAnimators[qc.index].gameObject;
        string btn_anim_name = this.btnget_animatorname_normal;

        // The button is activated only for finished sub-quests, and is hidden otherwise.
        if (qc.isFinished())
        {
            gameObj.SetActive(true);
            btn_anim_name = this.btnget_animatorname_appear;
        }
        else
        {
            gameObj.SetActive(false);
            btn_anim_name = this.btnget_animatorname_normal;
        }
        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>animname=:" + qc.index +"  "+btn_anim_name);
        this.getBtnsAnimators[qc.index].CrossFade(btn_anim_name, 0, 0);
    }

    /// <summary>
    /// 执行任务头像动画
    /// </summary>
    /// <param name="qc"></param>
    public void PlayHeadAnim(QuestCondition qc)
    {
        int index = qc.index;
        int preChildIndex = qc.preChildIndex;
        QuestCondition preChildCon = null;
        if (preChildIndex > -1)
        {
            preChildCon = ins.questConditions[preChildIndex];
        }
        // The slot is active while the sub-quest is unfinished or finished; other states hide it.
        Tasks[index].SetActive(qc.isUnFinished() || qc.isFinished());
        GameObject Head = headObjs[index];
        // Only a slot with no prerequisite, or with a rewarded prerequisite, gets the slide-in;
        // otherwise the state moves on without animation.
        if (preChildIndex == -1 || (preChildCon != null && preChildCon.isGotReward()))
        {
            if (qc.isFinished() || qc.isUnFinished())
            {
                // The portrait starts at x -460 and slides to -312 over 0.5 seconds, keeping its y
                // and z.
                Head.transform.localPosition = new Vector3(-460, Head.transform.localPosition.y, Head.transform.localPosition.z);
                Head.SetActive(true);
                Head.transform.DOLocalMoveX(-312, 0.5f).OnComplete(() =>
                {
                    // The callback reads QuestAnimationState when the tween ends, so if the state
                    // changed during the slide no panel follows.
                    if (QuestAnimationState == STATE_SHOWHEAD1)
                    {
                        this.SetState(STATE_SHOW_CHILDPANEL_1);
                    }
                    else if (QuestAnimationState == STATE_SHOWHEAD2)
                    {
                        this.SetState(STATE_SHOW_CHILDPANEL_2);
                    }
                    else if (QuestAnimationState == STATE_SHOWHEAD3)
                    {
                        this.SetState(STATE_SHOW_CHILDPANEL_3);
                    }

                });
                // Returning here leaves the next state to the tween callback.
                return;
            }
        }
        // A skipped portrait 1 goes straight to portrait 2.
        if (QuestAnimationState == STATE_SHOWHEAD1)
        {
            this.SetState(STATE_SHOWHEAD2);
        }
        else if (QuestAnimationState == STATE_SHOWHEAD2)
        {
            // In state 2 the third sub-quest's visibility rules decide whether the sequence goes
            // on to portrait 3 or ends at state 0.
            bool show = false;
            if (ins.questConditions.Count > 2) qc = ins.questConditions[2];
            if (qc.index == 0 || qc.index == 1)
            {
                if (qc.preChildIndex == -1 || (qc.index > 0 && qc.preChildIndex > -1 && preChildCon != null && preChildCon.isGotReward()))
                {
                    show = true;
                }
            }
            else if (qc.index == 2)
            {
                QuestCondition cond1 = ins.questConditions[0];
                QuestCondition cond2 = ins.questConditions[1];
                if (qc.preChildIndex == 1)
                {
                    if (cond2.preChildIndex == -1)
                    {
                        if (cond2.isGotReward())
                        {
                            show = true;
                        }
                    }
                    else if (cond2.preChildIndex == 0)
                    {
                        if (cond1.isGotReward() && cond2.isGotReward())
                        {
                            show = true;
                        }
                    }
                }
                else if (qc.preChildIndex == 0)
                {
                    if (cond1.isGotReward())
                    {
                        show = true;
                    }
                }
                else if (qc.preChildIndex == -1)
                {
                    show = true;
                }
            }

            Debug.Log("---------------------------PlayHeadAnim="+(qc.index+1) + " rewarded= " + (!qc.isGotReward()) + "  canshow = " + show);
            if (show)
            {
                this.SetState(STATE_SHOWHEAD3);
            }
            else
            {
                this.SetState(0);
            }

        }
        else if (QuestAnimationState == STATE_SHOWHEAD3)
        {
            // A skipped portrait 3 ends the sequence.
            this.SetState(0);
        }
    }
    public void SetState(int state)
    {
        // The state is stored before the switch, because PlayHeadAnim and UpdateQuestState decide
        // their next step from it.
        this.QuestAnimationState = state;
        Debug.Log("setstate>>>>>>>>>>>>>>>>>>>>>>: " + QuestAnimationState + "  " + statenames[state]);
        switch (this.QuestAnimationState)
        {
            case 0:
                // The idle state hides every overview and, while the guide runs, broadcasts that
                // the task animation has finished.
                for (int i = 0; i < TasksOverview.Length; i++)
                {
                    TasksOverview[i].SetActive(false);
                }
               if (UI_Guide.Instance!=null && UI_Guide.Instance.isGuide)
               { EventCenter.Broadcast<int[]>(EventCenter.EventType.ChooseSoldierForGuide, new int[] {GameConfig.GUIDE_WAITEVETN_WaitTaskAnimatioFinished,1 }); }
                break;
            case STATE_SHOWHEAD1:
                this.PlayHeadAnim(this.ins.questConditions[0]);
                break;
            case STATE_SHOWHEAD2:
                // States 2 and 3 end the sequence when the quest has fewer conditions than the
                // slot needs.
                if (this.ins.questConditions.Count > 1)
                {
                    this.PlayHeadAnim(this.ins.questConditions[1]);
                }
                else
                {
                    this.SetState(0);
                }
                break;
            case STATE_SHOWHEAD3:
                if (this.ins.questConditions.Count > 2)
                {
                    this.PlayHeadAnim(this.ins.questConditions[2]);
                }
                else
                {
                    this.SetState(0);
                }
                break;
            // Each show state updates the get button first, then plays the panel with the
            // sub-quest's isFinish value.
            case STATE_SHOW_CHILDPANEL_1:
                this.CheckGetBtnState(this.ins.questConditions[0]);
                this.ShowQuestPanel(0, this.ins.questConditions[0].isFinish);
                break;
            case STATE_HIDE_CHILDPANEL_1:
                // Each hide state only starts the disappear clip; UpdateQuestState waits for it to
                // end.
                this.animators_questPanel[0].CrossFade(anim_hidechildquestpanel_finished, 0, 0);
                break;
            case STATE_SHOW_CHILDPANEL_2:
                this.CheckGetBtnState(this.ins.questConditions[1]);
                this.ShowQuestPanel(1, this.ins.questConditions[1].isFinish);
                break;
            case STATE_HIDE_CHILDPANEL_2:
                this.animators_questPanel[1].CrossFade(anim_hidechildquestpanel_finished, 0, 0);
                break;
            case STATE_SHOW_CHILDPANEL_3:
                this.CheckGetBtnState(this.ins.questConditions[2]);
                this.ShowQuestPanel(2, this.ins.questConditions[2].isFinish);
                break;
            case STATE_HIDE_CHILDPANEL_3:
                this.animators_questPanel[2].CrossFade(anim_hidechildquestpanel_finished, 0, 0);
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// A normalizedTime above 1 means the current clip has run past its full length; then show
    /// states go to their hide state, and hide states go to the next portrait or to idle: 4 to 5 to
    /// 2, 6 to 7 to 3, 8 to 9 to 0.
    /// </summary>
    public void UpdateQuestState()
    {
        switch (this.QuestAnimationState)
        {
            case STATE_SHOW_CHILDPANEL_1:
                // The state read here is whatever clip is current on layer 0, so the clip set by
                // SetState must already be playing for this check to time it.
                if (this.animators_questPanel[0].GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
                {
                    this.SetState(STATE_HIDE_CHILDPANEL_1);
                }
                break;
            case STATE_HIDE_CHILDPANEL_1:
                if (this.animators_questPanel[0].GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
                {
                    this.SetState(STATE_SHOWHEAD2);
                }
                break;
            case STATE_SHOW_CHILDPANEL_2:
                if (this.animators_questPanel[1].GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
                {
                    this.SetState(STATE_HIDE_CHILDPANEL_2);
                }
                break;
            case STATE_HIDE_CHILDPANEL_2:
                if (this.animators_questPanel[1].GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
                {
                    this.SetState(STATE_SHOWHEAD3);
                }
                break;
            case STATE_SHOW_CHILDPANEL_3:
                if (this.animators_questPanel[2].GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
                {
                    this.SetState(STATE_HIDE_CHILDPANEL_3);
                }
                break;
            case STATE_HIDE_CHILDPANEL_3:

                if (this.animators_questPanel[2].GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
                {
                    this.SetState(0);
                }
                break;
            default:
                break;
        }
    }
}
