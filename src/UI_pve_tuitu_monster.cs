/*
 * Shows a preview of one campaign stage and hands off to hero selection. Start wires the two
 * buttons and fills the fixed labels, and Init fills everything that depends on a stage template.
 * Init sets the title, the boss name and model, the chapter background, the total enemy power and
 * the energy cost, then the troop slots and the reward slots. The template that Init stores is the
 * state read by GettCombatPower, UpdaeUISoldier and UpdaeUIReward, so those methods give
 * meaningful output only after Init has run. Entering checks for a barracks before it opens the
 * hero-pick screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_pve_tuitu_monster : UIBase {
    public const string UINAME = "UI_pve_tuitu_monster";
    /// <summary>
    /// Awake sets this only for the first instance, so a later instance leaves it pointing at the
    /// earlier one.
    /// </summary>
    public static UI_pve_tuitu_monster Instance;


    public Text TxtTitle;
    public Text TxtBossName;
    public Text TxtCombatpower;
    public Text TxtHerostrength;
    public Transform BossAct;
    public GameObject[] soliders;
    public GameObject[] rewards;
    public Button BtnEnter;
    public Button BtnClose;
    public Transform Act_BG;

    [HideInInspector]
    public MapcopyLevelTemplate template;

    public Text txtBosslabel;

    public Text txtPowerlabel;

    public Text txtStrength;

    public Text txtSoldierPowerlabel;

    public Text txtRewardlabel;

    void Awake()
    {

        if (Instance == null)
        {
            Instance = this;
        }
    }

    // Use this for initialization
    void Start () {

        BtnClose.onClick.AddListener(ClickClose);


        BtnEnter.onClick.AddListener(ClickEnter);
        SetText(BtnEnter.transform, 0, TextConstant.tuitu_monsterui_enter);


        txtBosslabel.text = TextConstant.tuitu_monsterui_bossnamelabel;
        txtPowerlabel.text = TextConstant.tuitu_monsterui_powerlabel;
        txtStrength.text = TextConstant.tuitu_monsterui_strengthlabel;
        txtSoldierPowerlabel.text = TextConstant.tuitu_monsterui_hadsoldierlabel;
        txtRewardlabel.text = TextConstant.tuitu_monsterui_rewardlabel;
    }

    public void ClickEnter()
    {


        // The player cannot go on without a barracks: when GetJunying returns null, a reminder is
        // shown and the hero screen is not opened.
        if (GameDataManager.GetJunying()==null)
        {
            UIManager.Instance.ShowRemind(TextConstant.ArmyNeedBarracks);
            return;
        }


        UIManager.Instance.OpenUI(UI_pve_tuitu_hero.UINAME);
    }

    public void ClickClose()
    {
        UIManager.Instance.CloseUI(UINAME);
    }

  

    public void Init(MapcopyLevelTemplate template )
    {
        this.template = template;
        // With ChapterNumber 2, mapcopyNum 5 and name "Forest", the title reads "2-5 Forest".
        TxtTitle.text = template.ChapterNumber + "-" + template.mapcopyNum + " " + template.name;

        GameSoldierUpgradeTemplate BossInfo = SoldierUpgradeTemplateManager.GetSoldierUpgradeTemplate(template.bossid);
        // If no soldier template exists for bossid, the placeholder text is shown and no boss
        // model is created.
        if (BossInfo!=null)
        {
            SoldierData soliderdata = BossInfo.GetSoldierData();
            TxtBossName.text = soliderdata.name;
            CreateSoliderModle(soliderdata, BossAct, 1);
        }
        else
        {
            TxtBossName.text = TextConstant.tuitu_monsterui_nobosstext;
        }
      


        // All backgrounds are hidden first, and then the child for this chapter is shown, counted
        // from 1. Chapter 2 uses child index 1, so a chapter past the child count would fall
        // outside the range of GetChild.
        GameTools.ActiveChildren(Act_BG, false);
        Act_BG.GetChild(template.ChapterNumber - 1).gameObject.SetActive(true);


        TxtCombatpower.text = GettCombatPower();
        TxtHerostrength.text = string.Format(TextConstant.MapcopyStrengthTuitu, template.fightStrengthUse);

        UpdaeUISoldier();
        UpdaeUIReward();
    }

    /// <summary>
    /// 计算怪物战斗力
    /// </summary>
    public string GettCombatPower()
    {
        // Each non-null monster slot adds its unit power times its count. For example, power 100 ×
        // 3 plus power 50 × 2 gives 400, and a boss with power 500 then makes the total "900".
        int totalvalue = 0;
        for (int i = 0; i < 4; i++)
        {
            if (template.Monsters[i]!=null)
            {
                int id = template.Monsters[i].id;
                int count = template.Monsters[i].count;

                int heropowervalue = SoldierUpgradeTemplateManager.GetSoldierUpgradeTemplate(id).GetSoldierData().GetHeroPowerValue();
                totalvalue += heropowervalue * count;
            }
        }
        // Boss ids 0 and -1 are skipped as "no boss". An id with no template is also skipped, so
        // in those cases the boss adds nothing.
        if(template.bossid!=0&&template.bossid!=-1)
        {
            GameSoldierUpgradeTemplate data = SoldierUpgradeTemplateManager.GetSoldierUpgradeTemplate(template.bossid);
            if (data!=null)
            {
                totalvalue += data.GetSoldierData().GetHeroPowerValue();
            }
         
        }
        
       
      
        return totalvalue.ToString();
    }

    public void UpdaeUIReward()
    {
        for (int i = 0; i < rewards.Length; i++)
        {
            // Reward slots beyond ProduceItems.Count are hidden. With three slots and two items,
            // slots 0 and 1 are filled and slot 2 is hidden.
            if (i < template.ProduceItems.Count)
            { 
                rewards[i].SetActive(true);
                SetItemInfo(rewards[i], template.ProduceItems[i]);
            }
            else
            {
                rewards[i].SetActive(false);
            }
        }

    }

    public void UpdaeUISoldier()
    {

        // Troop slot i always shows template.Monsters[i], so the slot order follows the template's
        // monster order.
        for (int i = 0; i < soliders.Length; i++)
        {
            Transform item = soliders[i].transform;
            SetSoliderInfo(item, template.Monsters[i]);
        }
    }

    private void SetItemInfo(GameObject item, MapCopyOwn gameitem)
    {
        GameItemTemplate itemInfo = ItemTemplateManager.GetGameItemTemplate(gameitem.id);
        if (itemInfo==null)
        {
            Debug.Log("gameitem.id  =="+ gameitem.id);
            return;
        }
        

        Sprite icon_sprite = ResourcesManager.LoadIconSprite(itemInfo.icon);
        item.transform.GetChild(1).GetComponent<Image>().sprite = icon_sprite;
        item.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = itemInfo.name;
        item.transform.GetChild(2).GetChild(1).GetComponent<Text>().text = "X" + gameitem.count;
    }

    private void SetSoliderInfo(Transform item, MapCopyOwn monster)
    {

        Text text_name = item.Find("name_text").GetComponent<Text>();
        Text text_number = item.Find("icon_number").GetComponent<Text>();
        Transform SoliderAct = item.Find("troops_act");
        // A null entry leaves the slot exactly as it was. A count of 0 still creates the model but
        // hides it and blanks both texts.
        if (monster != null)
        {
            SoldierData soldierData = SoldierUpgradeTemplateManager.GetSoldierUpgradeTemplate(monster.id).GetSoldierData();
            string name = soldierData.name;
            CreateSoliderModle(soldierData, SoliderAct, 0.45f);

            SoliderAct.gameObject.SetActive(monster.count != 0);


            if (monster.count==0)
            {
                text_name.text = "";
                text_number.text = "";
                return;
            }

            text_name.text = name;
            text_number.text = monster.count.ToString();
        }


    }

    /// <summary>
    ///  统一创建怪物模型
    /// </summary>
    public void CreateSoliderModle(SoldierData solider, Transform parent, float scale)
    {
        // Loads the prefab named after the soldier's model with a "_UI" suffix. The prefab is
        // placed at the parent's origin and its own scale is multiplied by the factor: 1 for the
        // boss and 0.45 for troops.
        GameObject prefab = Resources.Load<GameObject>(GameConfig.ResoucePath + GameConfig.CharactrePath + solider.model + "_UI");
        GameObject modelObj = prefab == null ? null : GameObject.Instantiate<GameObject>(prefab);
        if (modelObj == null)
        {
            Debug.Log("Obj == null");
            return;
        }
        modelObj.transform.SetParent(parent);
        modelObj.transform.localPosition = Vector3.zero;
        modelObj.transform.localScale = modelObj.transform.localScale * scale;

        DragonBones.UnityArmatureComponent armature = modelObj.GetComponent<DragonBones.UnityArmatureComponent>();
        string actionName = solider.actions[(int)ActionType.Waitting];

        // A play count of 0 makes DragonBones loop the waiting animation without end.
        armature.animation.Play(actionName, 0);
    }


 




}
