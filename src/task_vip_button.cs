/*
 * Shows one quest's current child condition in a panel. Init picks the first finished or
 * unfinished child, and SetTaskInfo fills the head icon, description, progress, first reward and
 * claim buttons, then sets the get-button animation. Head and claim clicks go through
 * ClickChildHead or Click_GetReward, which read ins and the cached qc, so Init must run first. A
 * successful claim sets isFinish to 3, hides the panel and calls RewardChild on the quest;
 * CheckNextQc re-picks the current child and shows it again.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class task_vip_button : UIBase
{

    public const string UINAME = "task_vip_button";
    public static task_vip_button Instance;

    public Sprite[] mainBtnSprites;
    public GameObject TaskPanel;
    public GameObject TaskOverview;
    public GameObject backMask;

    public Animator getBtnAnimator;
    public Button btnGetInPanel;
    public Button btnGet;
    public Animator animator_questPanel;

    public GameObject headObj;

    /// <summary>
    /// State names played on animator_questPanel and getBtnAnimator through CrossFade with zero
    /// fade time.
    /// </summary>
    private string anim_showchildquestpanel_unfinished = "task_bg_appear";
    private string anim_showchildquestpanel_finished = "complete_appear";
    private string anim_hidechildquestpanel_finished = "task_bg_disappear";

    private string btnget_animatorname_normal = "get_btn_normal";
    private string btnget_animatorname_appear = "get_btn_appear";
    private string btnget_animatorname_goback = "get_btn_back";


    private string animator_showandhidepanel = "show";


    private void Awake()
    {
        // Only the first instance to wake is stored.
        if (Instance == null)
            Instance = this;
    }


    /// <summary>
    /// Quest shown by this widget, set by Init; qc is the child condition currently displayed.
    /// </summary>
    private QuestionInstance ins;
    QuestCondition qc;

    void Start()
    {
        getBtnAnimator.CrossFade(btnget_animatorname_normal, 0, 0);
        TaskOverview.SetActive(false);
        btnClose_Back.onClick.AddListener(Click_CloseOverviewPanel);
    }

    /// <summary>
    /// Closing the overview returns the get button to its idle animation: appear when the current
    /// child is finished, normal otherwise.
    /// </summary>
    public void Click_CloseOverviewPanel()
    {
        backMask.SetActive(false);
        TaskOverview.SetActive(false);
        string ani = btnget_animatorname_normal;
        if (qc.isFinished())
        {
            ani = btnget_animatorname_appear;
        }
        getBtnAnimator.CrossFade(ani, 0, 0);
    }

    /// <summary>
    /// Returns the index of the first child whose isFinished or isUnFinished is true. Example: if
    /// only children 1 and 2 pass, it returns 1; if none pass, child 0 is used.
    /// </summary>
    public int GetCurrentQc()
    {
        for (int i = 0; i < ins.questConditions.Count; i++)
        {
            QuestCondition q = ins.questConditions[i];

            if (q.isFinished() || q.isUnFinished())
                return i;
        }
        return 0;
    }
    /// <summary>
    /// Must run before the click handlers and refresh methods, which read ins or qc.
    /// </summary>
    public void Init(QuestionInstance _qins)
    {
        ins = _qins;
        int index = GetCurrentQc();
        qc = ins.questConditions[index];
        SetTaskInfo(qc);
    }

    public void RefreshState()
    {
        SetTaskInfo(qc);
        TaskOverview.SetActive(true);
        ShowAnimator();
        backMask.SetActive(true);
    }

    public void CheckNextQc()
    {
        int index = GetCurrentQc();
        qc = ins.questConditions[index];
        SetTaskInfo(qc);
        ShowAnimator();
    }

    public void ShowAnimator()
    {
        TaskOverview.SetActive(true);
        animator_questPanel.CrossFade(animator_showandhidepanel, 0, 0);
    }


    /// <summary>
    /// Child panels are found by child index (TaskPanel child 1/0/2 is the reward block), so the
    /// prefab hierarchy must match these indices. childQuestIndex is copied into the click lambdas,
    /// so each button claims the child shown when it was wired.
    /// </summary>
    public void SetTaskInfo(QuestCondition qc)
    {

        int childQuestIndex = qc.index;
        GameObject panelroot = TaskPanel;
        panelroot.SetActive(true);
        GameQuestTemplate gqt = GameQuestTemplateManager.GetGameQuestTemplate(ins.questId);

        SetHeadState(qc);

        // The marker under head child 3 shows only for a new child that is still unfinished.
        panelroot.transform.GetChild(2).GetChild(3).gameObject.SetActive(qc.isNewQuest() && qc.isUnFinished());


        Button btnGetInCell = getBtnAnimator.transform.GetChild(1).GetComponent<Button>();
        SetText(getBtnAnimator.transform, 0, 0, TextConstant.taskui_btnstate_get);

        // Listeners are cleared first so repeated calls do not stack several claim handlers on one
        // button.
        btnGetInCell.onClick.RemoveAllListeners();
        btnGetInCell.onClick.AddListener(() =>
        {
            Click_GetReward(childQuestIndex);
        });

        string ani = btnget_animatorname_normal;
        if (qc.isFinished())
        {
            ani = btnget_animatorname_appear;
        }
        else
        {
            ani = btnget_animatorname_normal;
        }
        getBtnAnimator.CrossFade(ani, 0, 0);


        Text finishedText = panelroot.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>();
        Text unfinishedText = panelroot.transform.GetChild(1).GetChild(0).GetChild(1).GetComponent<Text>();


        finishedText.gameObject.SetActive(qc.isFinished());
        unfinishedText.gameObject.SetActive(!qc.isFinished());

        string progress = string.Format("{0}/{1}", qc.GetNowAmount(), qc.GetTargetAmount());
        // Description and reward come from template arrays indexed by qc.index, which must be in
        // range.
        string description = gqt.childQuestNams[qc.index];
        SetText(finishedText, description + "\n" + progress);
        SetText(unfinishedText, description + "\n" + progress);


        GameObject reward = panelroot.transform.GetChild(1).GetChild(0).GetChild(2).gameObject;
        // Only the first reward of the child is shown, while Click_GetReward checks all of them.
        QuestReward qr = gqt.childQuestReward[qc.index][0];

        Sprite icon = ResourcesManager.LoadIconSprite(ItemTemplateManager.GetGameItemTemplate(qr.id).icon);

        Image img = reward.transform.GetChild(0).GetComponent<Image>();
        SetImage(img, icon);
        SetText(reward.transform, 1, "x" + qr.amount.ToString());
        SetText(reward.transform, 2, TextConstant.vip_taskpanel_rewardlabel);



        Button detailGetBtn = panelroot.transform.GetChild(1).GetChild(0).GetChild(3).GetComponent<Button>();

        SetText(detailGetBtn.transform, 0, TextConstant.taskui_btnstate_get);



        detailGetBtn.onClick.RemoveAllListeners();

        detailGetBtn.onClick.AddListener(() =>
        {
            Click_GetReward(childQuestIndex);
        });

        // The claim button and the element at child 4 appear only once the child is finished.
        detailGetBtn.gameObject.SetActive(qc.isFinished());

        panelroot.transform.GetChild(1).GetChild(0).GetChild(4).gameObject.SetActive(qc.isFinished());

    }




    /// <summary>
    /// Checks run in order. A child not yet accepted shows a hint naming its prerequisite as
    /// preChildIndex + 1, so index 0 reads as 1. An already rewarded child does nothing. Otherwise
    /// the rewards must fit in the bag.
    /// </summary>
    public void Click_GetReward(int childIndex)
    {
        Debug.Log("Click_GetReward----------------:" + childIndex);
        QuestCondition currentQC = ins.questConditions[childIndex];
        if (currentQC.isUnAccept())
        {
            UIManager.Instance.ShowRemind(string.Format(TextConstant.QuestNeedFinishPreQuestHint, currentQC.preChildIndex + 1));
            return;
        }
        if (currentQC.isGotReward())
            return;

        var gqt = GameQuestTemplateManager.GetGameQuestTemplate(ins.questId);
        List<OnhookGrid> needAwardItems = new List<OnhookGrid>();
        List<QuestReward> questRewards = gqt.childQuestReward[childIndex];
        for (int i = 0; i < questRewards.Count; i++)
        {
            QuestReward questReward = questRewards[i];
            GameItemTemplate itemTemplate = ItemTemplateManager.GetGameItemTemplate(questReward.id);
            // Rewards with id 270 or 269, and items of itemType 10, are left out of the bag check.
            if (questReward.id != 270 && questReward.id != 269 && itemTemplate.itemType != 10)
            {
                OnhookGrid itemGrid = new OnhookGrid { itemId = questReward.id, count = questReward.amount };
                needAwardItems.Add(itemGrid);
            }
        }

        // A false result from CheckBagIsFull shows the bag-full hint, so it returns true when the
        // items fit.
        if (!GameMain.player.bag.CheckBagIsFull(needAwardItems))
        {
            UIManager.Instance.ShowRemind(TextConstant.BagIsFull);
            return;
        }
        // isFinish 3 is set before the panel refresh, and RewardChild is called only after the
        // panel is hidden.
        currentQC.isFinish = 3;
        SetTaskInfo(currentQC);

        TaskPanel.SetActive(false);

        ins.RewardChild(childIndex);

    }




    /// <summary>
    /// The head background comes from GetBtnBacSprite by isFinish; the NPC icon is replaced only
    /// when childNpcIcons has an entry for this child, otherwise the previous icon stays.
    /// </summary>
    public void SetHeadState(QuestCondition qc)
    {

        int childQuestIndex = qc.index;

        GameObject panelroot = TaskPanel;

        GameQuestTemplate gqt = GameQuestTemplateManager.GetGameQuestTemplate(ins.questId);

        Sprite btnBacSprite = GetBtnBacSprite(qc.isFinish, qc);


        SetImage(panelroot.transform, 2, 1, btnBacSprite);
        if (gqt.childNpcIcons != null && gqt.childNpcIcons.Length > childQuestIndex)
        {
            Sprite sprIcon = ResourcesManager.LoadIconSprite(gqt.childNpcIcons[childQuestIndex]);
            SetImage(panelroot.transform, 2, 1, 0, sprIcon);
        }

        Button btnChildHead = panelroot.transform.GetChild(2).GetChild(1).GetComponent<Button>();
        btnChildHead.onClick.RemoveAllListeners();
        btnChildHead.onClick.AddListener(() =>
        {
            ClickChildHead(childQuestIndex);
        });
    }

    /// <summary>
    /// Clears the new flag of the clicked child before SetTaskInfo reads it for the marker.
    /// </summary>
    public void ClickChildHead(int index)
    {
        Debug.Log(">>>>>>>>>>>>>>>>>:" + index);
        QuestCondition clickedQc = ins.questConditions[index];
        clickedQc?.SetNewQuestFalse();
        SetTaskInfo(clickedQc);
        ShowChildOverviewContent(index);
        backMask.SetActive(true);

    }

    /// <summary>
    /// Plays the get button's go-back animation when the cached qc, not the child at index, is
    /// finished.
    /// </summary>
    public void ShowChildOverviewContent(int index)
    {
        TaskOverview.SetActive(true);

        if(qc.isFinished())
        {
            getBtnAnimator.CrossFade(btnget_animatorname_goback, 0, 0);
        }
        animator_questPanel.CrossFade(anim_showchildquestpanel_unfinished, 0, 0);
    }


    /// <summary>
    /// State 1 picks sprite 1 for a new child and sprite 0 otherwise, state 2 picks sprite 2, and
    /// every other state picks sprite 0; mainBtnSprites needs at least three entries.
    /// </summary>
    private Sprite GetBtnBacSprite(int state, QuestCondition qc)
    {
        if (state == 1)
        {
            if (qc.isNewQuest())
                return mainBtnSprites[1];
            else
            {
                return mainBtnSprites[0];
            }
        }
        else if (state == 2)
            return mainBtnSprites[2];
        else
            return mainBtnSprites[0];
    }


    void Update()
    {
    }
}
