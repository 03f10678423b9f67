/*
 * Fills the building upgrade dialog. Init takes a StructureData, compares the current template
 * with the one named by its nextLevelId, shows one requirement row and three cost slots, and sets
 * both building icons. SetPropsInfo builds each level's perk list by cloning hidden template rows
 * and depends on currentStructure, so Init stores the structure before calling it. Each cost
 * slot's GameObject is named after its item id, and ClickItem parses that name to show where the
 * item comes from. When the queue has room and either a guide is running or the structure can
 * upgrade, Click_OK adds the structure to the player's building queue.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UI_build_hh_update : UIBase
{
    public const string UINAME = "UI_build_hh_update";

    public Animator animator;
    /// <summary>
    /// An Animator state name; Awake jumps straight to it.
    /// </summary>
    string animName = "ui_herohouse_upgrade";

    /// <summary>
    /// Drives the reminder show and hide states named by the two constants below.
    /// </summary>
    public Animator animator_remind;
    const string anim_remind_show = "remind_houseupgrade";
    const string anim_remind_hide = "hideremind_houseupgrade";

    public GameObject go_remind;

    public Text buildingTitle;

    public Button btn_Ok;
    public Button btn_Cancel;

    public GameObject currentBuildingPos; //当前建筑立绘
    public Text currentLevel; //当前建筑等级
    public GameObject curProspAdd; //当前建筑给城主府的繁荣度增加值
    public Text curConditionHintText; //当前建筑没有任何开放内容时的文本提示，如养心殿入驻等
    public Text curLevelHintText; //当前建筑是否提示未解锁，目前只有奖励箱才有特殊判断值

    public GameObject nextProspAdd; //下一等级建筑给城主府的繁荣度增加值
    public Text nextLevel; //下一等级建筑等级
    public Text nextConditionHintText; //下一等级建筑没有任何开放内容时的文本提示，如养心殿入驻等
    public Text nextLevelHintText; //下一等级建筑是否提示未解锁，目前只有奖励箱才有特殊判断值
    public GameObject nextBuildingPos; //下一等级建筑图片
    public Text needProsp; //进阶需要繁荣度
    public Text needWater; //进阶需要水晶数
    public Text needSteam; //进阶需要蒸汽数

    public Text txt_needCitycenterLevel;

    public Text expendCoin; //升阶需要支出的金币数量

    public static UI_build_hh_update Instance;

    /// <summary>
    /// Stored by Init and used by SetPropsInfo for the produce-item lookup and structure-kind
    /// checks, and by Click_OK for the queue.
    /// </summary>
    private Structure currentStructure;

    /// <summary>
    /// Three cost slots. Slot 0 holds item 269 with the template's payMoney, and slots 1 and 2 hold
    /// needItem1 and needItem2.
    /// </summary>
    public GameObject[] expendItems;//升级消耗道具
    public Text txtCurrentLevelLabel;
    public Text txtNextLevelLabel;
    public Text txtUpgradeneedLabel;
    public Text txtUpgradeExpendLabel;

    public Text txtBtnOkText;
    public Text txtBtnCancelText;


    /// <summary>
    /// The outline color of needProsp as captured in Awake. Requirement rows use it whenever the
    /// player meets the requirement.
    /// </summary>
    private Color defaultOutlineColor;

    public Text txtProsLabel;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        go_remind.SetActive(false);
        if (animator)
        {
            // A cross-fade with zero duration makes the animator jump directly to the named state.
            animator.CrossFade(animName, 0.0f);
        }

        btn_Ok.onClick.AddListener(Click_OK);
        btn_Cancel.onClick.AddListener(Click_Close);

        defaultOutlineColor = needProsp.GetComponent<Outline>().effectColor;

        this.txtCurrentLevelLabel.text = TextConstant.upgrade_currentlevellabel;
        this.txtNextLevelLabel.text = TextConstant.upgrade_nextlevellabel;
        this.txtUpgradeneedLabel.text = TextConstant.upgrade_needlabel;
        this.txtUpgradeExpendLabel.text = TextConstant.upgrade_explendlabel;

        this.txtBtnOkText.text = TextConstant.commonbtn_ok;
        this.txtBtnCancelText.text = TextConstant.commonbtn_cancel;

        this.txtProsLabel.text = TextConstant.townhall_infotypelabels[0];
    }

    private void SetPropsInfo(GameObject panel, BuildingTemplate _buildingTemplate)
    {
        // The panel's first child is the grid. Its child 0 is an icon-row template and its child 1
        // is a text-row template. Both templates are hidden, so only the clones made below appear.
        Transform buildingPropGrid = panel.transform.GetChild(0);
        Transform propContent = panel.transform.GetChild(0).GetChild(0);
        propContent.gameObject.SetActive(false);
        Transform propContentText = panel.transform.GetChild(0).GetChild(1);
        propContentText.gameObject.SetActive(false);

        List<string> nextItems = null;
        List<Sprite> nextItemIcons = null;
        List<int> nextItemValues = null;
        // Returns three parallel lists of names, icons and values for the items this template
        // opens. Index i of each list describes the same item.
        currentStructure.GetCurrentLevelOpenProduceItems(_buildingTemplate, out nextItems, out nextItemIcons, out nextItemValues);

        if (null != nextItems && nextItems.Count > 0)
        {
            for (int i = 0; i < nextItems.Count; i++)
            {
                GameObject ins = Instantiate(propContent.gameObject);
                ins.SetActive(true);
                ins.transform.SetParent(buildingPropGrid);

                ins.transform.localScale = Vector3.one;
                SetItemContent_Icon(ins, nextItems[i], nextItemIcons[i], nextItemValues[i]);
            }
        }

        // A positive stock adds one capacity line. The structure kind is checked first, then
        // smallType. If no branch matches, the line is still added with empty text.
        if (_buildingTemplate.stock > 0)
        {
            GameObject ins = Instantiate(propContentText.gameObject, buildingPropGrid);
            ins.SetActive(true);
            ins.transform.localScale = Vector3.one;
            string str = "";
            if (currentStructure.IsProduceStructure || currentStructure.IsFactoryStructure || currentStructure.IsBusinessStructure)
            {
                str = string.Format(TextConstant.upgrade_itemcapacityhint, _buildingTemplate.stock);
            }
            else if (_buildingTemplate.smallType == (int)GameConfig.SMALLTYPES.Bank)
            {
                str = string.Format(TextConstant.upgrade_goldcapacityhint, _buildingTemplate.stock);
            }
            else if (_buildingTemplate.smallType == 0 || _buildingTemplate.smallType == 34 || _buildingTemplate.smallType == 35 || _buildingTemplate.smallType == 36 || _buildingTemplate.smallType == 37)
            {
                str = string.Format(TextConstant.upgrade_soldiercounthint, _buildingTemplate.stock);
            }
            else if (_buildingTemplate.smallType == (int)GameConfig.SMALLTYPES.Depot)
            {
                str = string.Format(TextConstant.depot_capacitylabel, _buildingTemplate.stock);
            }
            ins.GetComponent<Text>().text = str;
        }

        // The smallType blocks below are each checked independently, so one template can add a
        // stock line and a type-specific line.
        if (_buildingTemplate.smallType == (int)GameConfig.SMALLTYPES.Tavern)
        {
            
            GameObject ins = Instantiate(propContentText.gameObject, buildingPropGrid);
            ins.SetActive(true);
            ins.transform.localScale = Vector3.one;
            // Takes the config for this template's level and shows its qualityMax description in
            // that quality's color format.
            TavernConfigData tavernConfigData = TemplateDataManager.tavernConfig.GetConfig(_buildingTemplate.Level);
            int qualityMax = tavernConfigData.qualityMax;
            ins.GetComponent<Text>().text = TextConstant.upgrade_colorpurpleratio + string.Format(GameConfig.QualityColor[qualityMax], TextConstant.qualityColorDesc[qualityMax]);

        }
        if (_buildingTemplate.smallType == (int)GameConfig.SMALLTYPES.TownHall)
        {
            GameObject ins = Instantiate(propContentText.gameObject, buildingPropGrid);
            ins.SetActive(true);
            ins.transform.localScale = Vector3.one;
            ins.GetComponent<Text>().text = TextConstant.upgrade_townhallunlockhint;
        }
        if (_buildingTemplate.smallType == (int)GameConfig.SMALLTYPES.Barrack)
        {
            GameObject ins = Instantiate(propContentText.gameObject, buildingPropGrid);
            ins.SetActive(true);
            ins.transform.localScale = Vector3.one;
            int soldierCount = GameDataManager.GetSoldiersLimitCount_House();
            // Rich text highlights the soldier limit. The resulting line combines the added
            // soldiers, the current limit and a drill-level hint.
            string soldierCountStr = string.Format("<color=#FFE400>{0}</color>", soldierCount);
            string str = string.Format(TextConstant.upgrade_soldiercountlimtchange, _buildingTemplate.addSoldier, soldierCountStr);
            str = str + "\n" + string.Format(TextConstant.upgrade_candrillsoldierlevelhint, _buildingTemplate.Level);
            SetText(ins, str);
        }
        if (_buildingTemplate.smallType == (int)GameConfig.SMALLTYPES.HeroHouse)
        {
            GameObject ins = Instantiate(propContentText.gameObject, buildingPropGrid);
            ins.SetActive(true);
            ins.transform.localScale = Vector3.one;
            // Shows the template's stamina recovery time and recovery value, which fill the two
            // slots of the format string.
            string str = string.Format(TextConstant.upgrade_recoverstrengthhint, _buildingTemplate.recoveryHpTime, _buildingTemplate.recoveryHpValue);
            ins.GetComponent<Text>().text = str;
        }
    }

    /// <summary>
    /// A value of -1 turns the row into an unlock line: the first text shows the open hint and the
    /// third shows the name. Any other value shows the name first and "+value" third, so 5 displays
    /// as "+5".
    /// </summary>
    void SetItemContent_Icon(GameObject item, string _name, Sprite _icon, int _value)
    {
        item.transform.GetChild(0).GetComponent<Text>().text = _value == -1 ? TextConstant.upgrade_openhint : _name;
        item.transform.GetChild(1).GetComponent<Image>().sprite = _icon;
        item.transform.GetChild(2).GetComponent<Text>().text = _value == -1 ? _name : '+' + _value.ToString();
    }

    public void Init(StructureData buildData)
    {

        this.buildingTitle.text = buildData.GetBuildingTemplate().GetName() + TextConstant.upgrade_upgradehint;


        // This must be set before SetPropsInfo below, which reads it.
        currentStructure = buildData.GetStructure();

        this.curProspAdd.SetActive(true);
        SetPropsInfo(curProspAdd, buildData.GetBuildingTemplate());
        this.curConditionHintText.gameObject.SetActive(false);
        this.currentLevel.text = TextConstant.herohouse_levellabel + buildData.level;

        // The next-level template is found through nextLevelId. Click_Upgrade opens this dialog
        // only when the structure is not at its level limit.
        BuildingTemplate nextTemplate = StructureTemplateManager.GetBuildingData(buildData.GetBuildingTemplate().nextLevelId);

        this.nextLevel.text = TextConstant.herohouse_levellabel + nextTemplate.Level;

        this.nextProspAdd.SetActive(true);
        SetPropsInfo(nextProspAdd, nextTemplate);
        this.nextConditionHintText.gameObject.SetActive(false);


        int needCitycenterLevel = nextTemplate.needCitycenterLevel;
        string gradeStr = "none";
        // A town-hall level requirement replaces the prosperity row. It turns red with a red
        // outline when the town hall's template level is lower than required.
        if (needCitycenterLevel > 0)
        {
            gradeStr = string.Format(TextConstant.NeedCitycenterLevel, needCitycenterLevel);

            Color textColor = defaultOutlineColor;

            if (needCitycenterLevel > GameDataManager.GetTownHall().structureData.GetBuildingTemplate().Level)
            {
                ColorUtility.TryParseHtmlString(GameConfig.QualityOutlineColor[5], out textColor);
                gradeStr = string.Format(GameConfig.RedColorStr, gradeStr);
            }
            txt_needCitycenterLevel.GetComponent<Outline>().effectColor = textColor;
            txt_needCitycenterLevel.text = gradeStr;
            txt_needCitycenterLevel.gameObject.SetActive(true);
            needProsp.transform.parent.gameObject.SetActive(false);
        }
        // For templates with smallType 13, the prosperity requirement is shown and the town-hall
        // row is hidden. This runs after the previous block, so this row wins when both apply.
        if (nextTemplate.smallType == (int)GameConfig.SMALLTYPES.TownHall)
        {
            int needProsperity = nextTemplate.needProsperity;

            string colorText = needProsperity.ToString();

            Color textColor = defaultOutlineColor;

            // The prosperity requirement turns red only when it exceeds the current
            // ProsperityValue. Otherwise it keeps the outline captured in Awake.
            if (needProsperity > GameDataManager.ProsperityValue)
            {
                colorText = string.Format(GameConfig.RedColorStr, needProsperity);
                ColorUtility.TryParseHtmlString(GameConfig.QualityOutlineColor[5], out textColor);
            }
            needProsp.GetComponent<Outline>().effectColor = textColor;
            needProsp.text = colorText;
            txt_needCitycenterLevel.gameObject.SetActive(false);
            needProsp.transform.parent.gameObject.SetActive(true);
        }


        //需要的材料
        GameItemTemplate item1 = ItemTemplateManager.GetGameItemTemplate(269);
        // The first slot always shows item 269 with payMoney as the amount needed.
        // SetExpendItemInfo reads the player's gold coins for that id instead of the bag.
        SetExpendItemInfo(expendItems[0], item1, nextTemplate.payMoney);

        // A template id that resolves to no item leaves the slot empty and disabled.
        var item2 = ItemTemplateManager.GetGameItemTemplate(nextTemplate.needItem1Id);
        SetExpendItemInfo(expendItems[1], item2, nextTemplate.needItem1Count);

        var item3 = ItemTemplateManager.GetGameItemTemplate(nextTemplate.needItem2Id);
        SetExpendItemInfo(expendItems[2], item3, nextTemplate.needItem2Count);


        //建筑当前等级图片
        Sprite current_sprite = ResourcesManager.LoadIconSprite(buildData.GetBuildingTemplate().icon);
        currentBuildingPos.GetComponent<Image>().sprite = current_sprite;

        //建筑下一等级图片
        Sprite next_sprite = ResourcesManager.LoadIconSprite(nextTemplate.icon);
        nextBuildingPos.GetComponent<Image>().sprite = next_sprite;
    }


    /// <summary>
    /// Child 0 holds three elements: the icon, the normal count text and the shortage count text.
    /// Both count texts show the same number, and only the one matching whether the player has
    /// enough stays visible.
    /// </summary>
    public void SetExpendItemInfo(GameObject go, GameItemTemplate item, int needCount)
    {
        Image icon = go.transform.GetChild(0).GetChild(0).GetComponent<Image>();
        Text numberTxt = go.transform.GetChild(0).GetChild(1).GetComponent<Text>();
        Text numberTxt_Lack = go.transform.GetChild(0).GetChild(2).GetComponent<Text>();
        var btn = go.GetComponent<Button>();

        if (item == null)
        {
            icon.gameObject.SetActive(false);
            numberTxt.gameObject.SetActive(false);
            numberTxt_Lack.gameObject.SetActive(false);

            btn.interactable = false;
            return;
        }
        btn.interactable = true;
        // The closure captures this slot's GameObject, and ClickItem reads the item id back from
        // that object's name.
        btn.onClick.AddListener(() =>
        {
            this.ClickItem(go);
        });
        go.name = item.id.ToString();
        Sprite sprite = ResourcesManager.LoadIconSprite(item.icon);
        icon.sprite = sprite;
        int count = GameMain.player.bag.GetItemCountByTemplateId(item.id);

        // Ids 269 and 270 read the player's gold coins and diamonds instead of the bag count.
        if (item.id == 269)
        {
            count = GameMain.player.goldCoin;
        }
        else if (item.id == 270)
        {
            count = GameMain.player.diamond;
        }

        numberTxt.text = needCount.ToString();
        numberTxt_Lack.text = needCount.ToString();
        // For example, needing 500 while holding 300 shows only the shortage text, and holding 500
        // or more shows the normal text.
        numberTxt.gameObject.SetActive(count >= needCount);
        numberTxt_Lack.gameObject.SetActive(count < needCount);
    }

    void Start()
    {
        btnClose_Back.onClick.AddListener(Click_Close);
    }

    void Update()
    {
    }

    public void ClickItem(GameObject item)
    {
        // The slot name was set to the item id in SetExpendItemInfo. Parsing it back gives the
        // template lookup its key.
        int itemId = int.Parse(item.name);
        GameItemTemplate info = ItemTemplateManager.GetGameItemTemplate(itemId);
        if (info != null)
        {
            // The item's name and its itemFrom source info are shown in a popup at the center of
            // the screen.
            UIManager.Instance.ShowRemind_Produce(info.name, TextConstant.GetPathTitleWithColor, info.itemFrom, new Vector3(Screen.width / 2, Screen.height / 2));
        }

        
    }










    #region 数据请求反馈

    public void Click_Close()
    {
        UIManager.Instance.CloseUI(UINAME);
    }


    public void Click_OK()
    {
        if (currentStructure != null)
        {
            // A full building queue stops the upgrade with a reminder, and the dialog stays open.
            if (!GameMain.player.CanAddBuildingQueue())
            {
                UIManager.Instance.ShowTextRemind(TextConstant.buildqueuefullhint, 2);
                return;
            }
            // && binds tighter than ||, so this reads as (guide exists and is guiding) or
            // CanUpgrade. During a guide, the CanUpgrade check is skipped.
            if (UI_Guide.Instance != null && UI_Guide.Instance.isGuide || currentStructure.structureData.CanUpgrade())
            {
                // The structure is moved to state 3 before its instance id is added to the
                // player's building queue.
                currentStructure.SetBuildingState(3);
                GameMain.player.AddBuildingQueue(currentStructure.structureData.instanceId);
            }
        }
    }

    /// <summary>
    /// After one second, the reminder's hide state is played from its start on layer 0.
    /// </summary>
    IEnumerator ShowRemind()
    {
        yield return new WaitForSeconds(1.0f);

        animator_remind.Play(anim_remind_hide, 0, 0.0f);
    }

    #endregion
}
