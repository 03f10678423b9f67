/*
 * Drives the hero-house building panel: Init takes the building's StructureData, shows its level
 * and prosperity bonus, looks up the resident hero by EnterHeroInsId and passes it to SetInfo,
 * which fills or blanks the hero fields and spawns the hero model. While the hero rests, Update
 * recalculates the remaining stamina recovery time every frame. Dismissing a hero goes through a
 * separate expel panel that calls ExpelHero back. Demolition goes through the
 * UI_build_hh_submenu_warm confirmation dialog, which stores new OK and cancel callbacks each time
 * it opens. The upgrade button hands the same StructureData to UI_build_hh_update.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_build_herohouse : UIBase
{
    public const string UINAME = "UI_build_herohouse";

    public Text txt_title;
    public Text txt_title1;
    public Text txt_title_nohero;
    public Text txt_strength;
    public Text[] txt_morales;
    public Transform heroParent;

    public Text txt_houseLevel;
    public Text txt_clazz;
    public Text txt_race;
    public Text txt_heroLevel;
    public Text txt_heroExp;
    public Image img_exp;
    public Text txt_heroState;
    public Text txt_strengthRevoveryTime;
    public GameObject go_remind;
    public Text txt_Prosperity;
    public Text txt_Combatpower;

    public GameObject[] backGos;

    public Transform heroPos;

    /// <summary>
    /// Set by Init and read by the hero, upgrade, expel and destroy handlers, so Init must run with
    /// non-null data before any of them.
    /// </summary>
    StructureData data;
    /// <summary>
    /// Only the first instance to wake sets this; any later instance leaves the existing reference
    /// in place.
    /// </summary>
    public static UI_build_herohouse Instance;

    public Button Btn_Upgrade;

    /// <summary>
    /// The hero SetInfo shows, null when the house has no hero; polled by Update.
    /// </summary>
    public HeroData hero;

    public Button BtnExpelHero;

    public Text txtExpelHeor;
    public Text txtClazzLabel;
    public Text txtPersonTypeLabel;
    public Text txtLevelLabel;
    public Text txtExpLabel;
    public Text txtHeroStateLabel;





    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
     
        go_remind.SetActive(false);
    }

    void Start()
    {
        btnClose_Back.onClick.AddListener(Click_Close);
        Btn_Upgrade.onClick.AddListener(Click_Upgrade);
        BtnExpelHero.onClick.AddListener(Click_ExpelHero);

        txtExpelHeor.text = TextConstant.herohouse_expelherobtnlabel;
        txtClazzLabel.text = TextConstant.herohouse_clazzlabel + ":";
        txtPersonTypeLabel.text = TextConstant.herohouse_persontypelabel + ":";
        txtLevelLabel.text = TextConstant.herohouse_levellabel + ":";
        txtExpLabel.text = TextConstant.herohouse_explabel + ":";
        txtHeroStateLabel.text = TextConstant.herohouse_herostatelabel + ":";
        txt_title1.text = TextConstant.herohouse_titlelabel;
    }

	void Update ()
    {

        // The countdown is shown only for a resting hero below full stamina; in every other state
        // the text keeps its last value.
        if (hero != null && hero.IsRestState() && hero.strength < hero.strengthMax)
        {
            // Example: strengthMax 100, strength 70, recoverStrengthValue 10, recoverStrengthTime
            // 60, restTimer 15 gives needHp 30, RestoreCount 3 and needTime 60*3-15 = 165; a
            // part of a tick counts as a whole one, so needHp 25 also counts 3 ticks.
            int needHp = hero.strengthMax - hero.strength;
            int perRestore = hero.recoverStrengthValue;
            int RestoreCount = (needHp + perRestore - 1) / perRestore;
            int needTime = hero.recoverStrengthTime * RestoreCount - hero.restTimer;

            txt_strengthRevoveryTime.text = this.GetTime(needTime);
        }

    }


    public void Init(StructureData data)
    {
        // A null argument leaves the panel showing whatever the previous Init set.
        if (data == null)
        {
            return;
        }
        this.data = data;
        txt_houseLevel.text = data.level.ToString();
        txt_Prosperity.text = "+" + data.GetBuildingTemplate().addProsperity.ToString();
        CheckUpgradeBtnState();




        // A value of -1 marks an empty house; ExpelHero writes that same value back.
        int heroInsId = data.EnterHeroInsId;

        if (heroInsId > -1)
        {
            this.SetInfo(GameMain.player.GetHero(heroInsId));
        }
        else
        {
            this.SetInfo(null);
        }

        // Only the backdrop matching the level stays active. For example, level 2 shows
        // backGos[1], and a level outside 1..backGos.Length hides all of them.
        for (int i = 0; i < backGos.Length; i++)
        {
            backGos[i].SetActive(i == data.level - 1);
        }
        
    }


    /// <summary>
    /// Any spawned model is removed first. A null hero switches to the no-hero title and fills the
    /// stat fields with placeholders. It reads data, so Init must have run first.
    /// </summary>
    public void SetInfo(HeroData hero)
    {
        this.hero = hero;

        // Destroy is deferred until the end of the frame, so childCount and the indices stay
        // stable while this loop walks the children.
        for (int i = 0; i < heroPos.childCount; i++)
        {
            Destroy(heroPos.GetChild(i).gameObject);
        }
        if (hero == null)
        {
            txt_title.gameObject.SetActive(false);
            this.txt_title1.gameObject.SetActive(false);
            this.txt_title_nohero.gameObject.SetActive(true);
        }
        else
        {
            txt_title.gameObject.SetActive(true);
            this.txt_title1.gameObject.SetActive(true);
            this.txt_title_nohero.gameObject.SetActive(false);
            // The quality value indexes both the name-format table and the outline-color table, so
            // it must be within the bounds of both.
            int quality = hero.quality;
            string nameWithColor = string.Format(GameConfig.QualityColor[quality], hero.name);
            Color colorVal;
            ColorUtility.TryParseHtmlString(GameConfig.QualityOutlineColor[quality], out colorVal);
            txt_title.GetComponent<Outline>().effectColor = colorVal;
            txt_title.text = nameWithColor;

            // SetHeroModel looks the hero up again through data.EnterHeroInsId rather than using
            // this parameter.
            SetHeroModel();

        }

        txt_strength.text = hero == null ? "--/--" : string.Format("{0}/{1}", hero.strength, hero.strengthMax);
        this.txt_Combatpower.text = hero == null ? "--" : hero.power.ToString();
        txt_clazz.text = hero == null ? "" : TextConstant.ClazzDesc[hero.clazz];
        txt_race.text = hero == null ? "" : TextConstant.personTypes[hero.personType];
        txt_heroLevel.text = hero == null ? "" : hero.level.ToString();
        txt_heroState.text = hero == null ? "" : TextConstant.HeroWorkStateDesc[hero.GetState()];
		txt_Prosperity.text = "+" + data.GetBuildingTemplate().addProsperity;
        txt_heroExp.text = hero == null ? "0/0" : string.Format("{0}/{1}", hero.exp, hero.expMax);
        // The bar fill is exp divided by expMax. For example, exp 30 and expMax 120 give 0.25.
        img_exp.fillAmount = hero == null ? 0f : ((float)hero.exp / hero.expMax);
    }

    public void SetHeroModel()
    {
        HeroData hero = GameMain.player.GetHero(data.EnterHeroInsId);
        // A model is spawned only for a resting hero. It is placed at the origin of heroPos and
        // plays the first entry of animationsName().
        if (hero == null || hero.IsRestState() == false)
            return;

        var heroRole = ActorsManager.SpawnActorModel(hero.roleModelId, true, null);
        heroRole.transform.SetParent(heroPos);
        heroRole.transform.localPosition = Vector3.zero;
        heroRole.animation.Play(hero.animationsName()[0]);
    }

    //关闭界面
    public void Click_Close()
    {
        UIManager.Instance.CloseUI(UINAME);
    }

    //开除英雄
    public void Click_ExpelHero()
    {

        // The checks run in a fixed order. An empty house gives one reminder and a hero not
        // resting gives another. Only a resting hero opens the expel panel, which receives
        // ExpelHero as its confirm callback.
        int heroInsId = data.EnterHeroInsId;
        HeroData hero = GameMain.player.GetHero(heroInsId);

        if (heroInsId == -1 || hero == null)
        {
            UIManager.Instance.ShowRemind(TextConstant.herohouse_noherodestroy);
            return;
        }
        if (hero != null && hero.IsRestState() == false)
        {
            UIManager.Instance.ShowRemind(TextConstant.herohouse_cannotdestroy);
            return;
        }

        if (hero != null && hero.IsRestState())
        {
            // The panel is opened before its Instance is used, so that Instance is available for
            // the Init call.
            UIManager.Instance.OpenUI("UI_hero_Expel_panel");
            UI_hero_Expel_panel.Instance.Init(heroInsId, ExpelHero);
        }
        
    }

    /// <summary>
    /// Removes the hero from the player, marks the house empty, restarts the building's first
    /// armature animation, lets the player recheck hero houses, and switches the panel to the
    /// no-hero view.
    /// </summary>
    public void ExpelHero() {
        GameMain.player.DelHero(data.EnterHeroInsId);
        this.data.EnterHeroInsId = -1;

        if (data.GetStructure() != null && data.GetStructure().buildingArmature !=null)
        {
            data.GetStructure().buildingArmature.animation.Play(data.GetStructure().buildingArmature.animation.animationNames[0]);
        }
        GameMain.player.CheckHeroHouse();
        this.SetInfo(null);
    }

    //升级
    public void Click_Upgrade()
    {
        // An upgrade already playing its animation is rejected before the level limit is checked.
        // Only when both checks pass is the upgrade dialog opened with this building's data.
        if (data.GetStructure().IsUpgradingAnimState())
        {
            UIManager.Instance.ShowRemind(TextConstant.StructureUpgrading);
            return;
        }
        if (data.GetStructure().IsLimitLevel())
        {
            UIManager.Instance.ShowRemind(TextConstant.StructureLimitLevel);
            return;
        }

        UIManager.Instance.OpenUI(UI_build_hh_update.UINAME);
        UI_build_hh_update.Instance.Init(data);
    }

    //更新升级按钮的状态
    public void CheckUpgradeBtnState()
    {
        // Only the button image is grayed; the click still reaches Click_Upgrade, which then shows
        // the limit reminder.
        if (data.GetStructure().IsLimitLevel())
        {
            UIManager.Instance.SetImageGray(Btn_Upgrade.image);
        }
        else
        {
            UIManager.Instance.SetImageNormal(Btn_Upgrade.image);
        }
    }

    //拆除建筑
    public void Click_Destroy()
    {
        HeroData hero = GameMain.player.GetHero(data.EnterHeroInsId);

        // A building with a resident hero cannot be demolished, whatever CanDestroy would return.
        if (hero != null) {
             UIManager.Instance.ShowRemind(TextConstant.common_cannotdestroybuilding);
            return;
        }

        if (data.GetStructure().CanDestroy())
        {
            // DestroyStructure runs only from the dialog's OK button; cancel has no callback.
            UI_build_hh_submenu_warm.Instance.Init(DestroyStructure, null, TextConstant.common_destroybuildhinttitle, TextConstant.common_destroybuildhintcontext);
        }
        else
        {
            UIManager.Instance.ShowRemind(TextConstant.common_cannotdestroybuilding);
        }

    }



    void DestroyStructure()
    {
        // The panel closes first. The occupied grid cells are then reset to flag 0 before the
        // building itself is destroyed.
        Click_Close();
        MapBuildingManager.Instance.SetBuildingGridFlag(this.data.GetStructure().GetGridsMapPosition(), 0);
        GameDataManager.DestroyBuilding(data.GetStructure());
    }
}

/// <summary>
/// A confirmation dialog that stays active all the time. It is shown and hidden through its
/// CanvasGroup, so Instance stays reachable while it is invisible.
/// </summary>
public class UI_build_hh_submenu_warm : MonoBehaviour
{
    public static string UINAME = "UI_build_hh_submenu_warm";
    public static UI_build_hh_submenu_warm Instance;

    public Text txt_title;

    public Text txt_content;

    public Button btn_cancel;

    public Button btnBack;

    public Button btn_ok;

    /// <summary>
    /// Both callbacks are replaced on every Init or InitForVip call. A null callback only closes
    /// the dialog.
    /// </summary>
    public System.Action OkAct;

    public System.Action CancelAct;
    
    public CanvasGroup canvasGroup;

    private Sprite normalSpriteForOkBtn;



    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        canvasGroup = GetComponent<CanvasGroup>();

        // Hidden from the start: it is fully transparent, not interactable and lets raycasts pass
        // through.
        this.OnUIDisable();

        this.btn_cancel.onClick.AddListener(this.Click_Cancel);
        this.btnBack.onClick.AddListener(this.Click_Cancel);
        this.btn_ok.onClick.AddListener(this.Click_Ok);

        this.normalSpriteForOkBtn = this.btn_ok.image.sprite;

        this.btn_cancel.GetComponentInChildren<Text>().text = TextConstant.commonbtn_cancel;
        // The OK button has two label children. Child 0 holds plain text, and child 1 holds nested
        // text that the VIP variant uses. Awake shows child 1 by default.
        this.btn_ok.transform.GetChild(0).GetComponent<Text>().text = TextConstant.commonbtn_ok;
        this.btn_ok.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = TextConstant.commonbtn_ok;
        this.btn_ok.transform.GetChild(1).gameObject.SetActive(true);
        this.btn_ok.transform.GetChild(0).gameObject.SetActive(false);
    }

    /// <summary>
    /// This variant swaps in a VIP sprite and the child-1 label and recolors that label's outline
    /// when an Outline is present. Everything else matches Init.
    /// </summary>
    public void InitForVip(System.Action okAction, System.Action cancelAction, string title, string content)
    {

        this.btn_ok.image.sprite = UIManager.Instance.GetVipSprite(0);
        this.btn_ok.transform.GetChild(1).gameObject.SetActive(true);
        this.btn_ok.transform.GetChild(0).gameObject.SetActive(false);

        Outline outline = this.btn_ok.transform.GetChild(1).GetChild(0).GetComponent<Outline>();
        if (null != outline)
        {
            Color color;
            ColorUtility.TryParseHtmlString("#7f4aef", out color);
            outline.effectColor = color;
        }


        this.OkAct = okAction;
        this.CancelAct = cancelAction;

        this.txt_title.text = title;
        this.txt_content.text = content;

        this.OnUIEnable();

        // As the last sibling, the dialog is drawn above the other UI elements under the same
        // parent.
        this.transform.SetAsLastSibling();

    }



    public void Init(System.Action okAction, System.Action cancelAction, string title, string content)
    {

        // The plain variant restores the OK button sprite and shows label child 0.
        this.btn_ok.image.sprite = this.normalSpriteForOkBtn;
        this.btn_ok.transform.GetChild(1).gameObject.SetActive(false);
        this.btn_ok.transform.GetChild(0).gameObject.SetActive(true);




        this.OkAct = okAction;
        this.CancelAct = cancelAction;

        this.txt_title.text = title;
        this.txt_content.text = content;

        this.OnUIEnable();

        this.transform.SetAsLastSibling();
    }

    void OnUIEnable()
    {
        this.canvasGroup.alpha = 1.0f;
        this.canvasGroup.interactable = true;
        this.canvasGroup.blocksRaycasts = true;

        // Turns off building clicks while the dialog is open. Hiding does not turn them back on;
        // Click_Ok and Click_Cancel call DelayClick after hiding.
        UIManager.Instance.CanClickBuilding = false;
    }

    void OnUIDisable()
    {
        this.canvasGroup.alpha = 0.0f;
        this.canvasGroup.interactable = false;
        this.canvasGroup.blocksRaycasts = false;
    }

    //点击确认
    void Click_Ok()
    {
        // The callback runs before the dialog hides, so a callback that opens another UI or reads
        // dialog state still sees the dialog as visible.
        if (null != OkAct)
        {
            OkAct();
        }

        this.OnUIDisable();

        UIManager.Instance.DelayClick();
    }

    //点击返回
    void Click_Cancel()
    {
        if (null != CancelAct)
        {
            CancelAct();
        }

        this.OnUIDisable();

        UIManager.Instance.DelayClick();
    }

}
