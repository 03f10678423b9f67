/*
 * Keeps one shared UIManager that loads named panel prefabs from Resources, parents them under its
 * own transform and tracks them by name in allUI, while a second dictionary holds close callbacks
 * that CloseUI runs once and then drops. Opening most panels clears CanClickBuilding, and CloseUI
 * restores it 0.3 seconds later through a coroutine. Battle and map-editor modes hide configured
 * groups by changing CanvasGroup alpha and raycast flags, so the objects stay active. Pop-up
 * notices reuse single scene objects that coroutines switch off after a wait, and Update counts
 * down the double-coin bonus in GameConfig once per second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIManager类
/// </summary>
public class UIManager : MonoBehaviour {

    /// <summary>
    /// Set only by the first Awake to run, so a later UIManager never replaces it.
    /// </summary>
    private static UIManager instance;

    /// <summary>
    /// A name is present only while its panel is open, and OpenUI returns early on a present name,
    /// so each name has at most one instance.
    /// </summary>
    Dictionary<string, GameObject> allUI = new Dictionary<string, GameObject>();   //界面列表
    [HideInInspector]
    public bool isShowBuildings = true;
    /// <summary>
    /// Set true by OpenUI when a new panel is instantiated, and set false only when a close empties
    /// allUI.
    /// </summary>
    public bool isOpen = false;                     //标志是否有界面打开


    /// <summary>
    /// Filled by OpenUI(name, action[]) only if the name has no entry yet, so the first set of
    /// callbacks wins. IsUIOpen reads this dictionary rather than allUI.
    /// </summary>
    private Dictionary<string, Action[]> actions = new Dictionary<string, Action[]>();

    /// <summary>
    /// These strings are Animator state names passed to CrossFade, so they must match states in
    /// titleAnim's controller.
    /// </summary>
    private const string ANIM_SHOWTITLE = "showedittile";       //显示标题飞入动画名称
    private const string ANIM_HIDETITLE = "hideedittile";      //隐藏标题飞出动画名称
    private const string ANIM_SHOWBUILDINGBUTTON = "showbuildingflagbtn";       //显示建筑范围按钮飞入动画名称
    private const string ANIM_HIDEBUILDINGBUTTON = "hidebuildingflagbtn";   //隐藏建筑范围按钮飞出动画名称

    public Animator titleAnim;                              //标题动画
    public Text text_title;                                 //标题文本

    public GameObject btn_showbuildings;      //隐藏建筑范围按钮
    public GameObject btn_closeMapEditor;                                          //关闭地图编辑按钮

    public Sprite[] sprites;                                //建造图标列表


    public Action CloseOtherUI;

    public Text TxtCoin;
    public Text TxtTicket; //抽卡券的显示

    //全局提示框
    public static Shizhengting shizhengting;//市政厅对象 做了单例模式
    public GameObject go_Remind;

    public GameObject RemindCommon;//通用提示框


    //加钱按钮
    public Button BtnAddCoins;
    public Button BtnAddTicket;//抽卡券的购买按钮


    /// <summary>
    /// Entries without a CanvasGroup are left unchanged by SetCanvaseGroupEnabled.
    /// </summary>
    public GameObject[] BattleNeedHideUI;                               //进入战斗需要隐藏的UI

    /// <summary>
    /// OpenUI writes the task_main_button panel into slot 3, so this array needs at least four
    /// slots before that panel opens.
    /// </summary>
    public GameObject[] MapEditorNeedHideUI;    //进入地图编辑模式需要隐藏的UI

    public Material GrayMaterail;                                       //灰色材质

    /// <summary>
    /// Captured from the first non-null Image passed to SetImageGray. Until then it is null, and
    /// the Normal setters assign null.
    /// </summary>
    Material NormalMaterail;                                    //普通材质

    public GameObject textRemindAuto;
    public GameObject MainUI;
    /// <summary>
    /// Accumulates frame time so that Update ticks the bonus once per elapsed second.
    /// </summary>
    float timedelay = 0;

    public Transform HudParent;
    public GameObject globalMask;


    private Canvas myCanvas;
    public GameObject previewCanvas;
    public Text[] text_Preview;

    public GameObject remind_factory_Buss;


    //任务板子
    public GameObject taskMainContent;
    public Sprite[] maintaskBtnSprites;  //任务状态按钮，进行中，可领取，已完成
    public Text txtTaskGuide;


    public Button BtnNoviceGift;
    public GameObject NoviceGiftGo;
    void Awake() {
        if (instance == null) {
            instance = this;
        }

        // Starts hidden; CheckGiftBtnState in Start shows it again if the gift list is not empty.
        NoviceGiftGo.SetActive(false);

        // Keeps this object across scene loads, together with every panel that OpenUI parents
        // under it.
        DontDestroyOnLoad(this);

        btn_showbuildings.GetComponent<Button>().onClick.AddListener(Click_ShowHideBuildings);
        btn_showbuildings.SetActive(false);
        btn_closeMapEditor.SetActive(false);
        // Cached for HideMainCanvas and ShowMainCanvas, which switch its targetDisplay.
        myCanvas = GetComponent<Canvas>();
        btn_closeMapEditor.GetComponent<Button>().onClick.AddListener(ClickCloseMapEdior);

        // With ads off, the button gets no click listener. The ad events subscribed below still
        // toggle it either way.
        if(GameConfig.ShowAds)
        {
            GoDoubleCoinTime.SetActive(true);
            GoDoubleCoinTime.GetComponent<Button>().onClick.AddListener(ClickAdsDoubleCoinBtn);
        }
        else{
            GoDoubleCoinTime.SetActive(false);
         }

        // Subscribed here and removed in OnDestroy. Both handlers ignore the int payload.
        EventCenter.AddListener<int>(EventCenter.EventType.RewardAdsLoaded, RewardAdsLoaded);
        EventCenter.AddListener<int>(EventCenter.EventType.RewardedAdClosed, RewardAdsClose);
        
    }

    /// <summary>
    /// Asks for confirmation through the shared dialog and passes CloseGuide as its first callback.
    /// Nothing else happens here.
    /// </summary>
    public void ClickCloseGuide(GameObject go) {
        {
            UI_build_hh_submenu_warm.Instance.Init(CloseGuide, null, "", "是否确认退出引导模式？");
            return;
        }

    }
    void CloseGuide()
    {
            
            // The flag is set before saving, so the exit from the guide is written to the player
            // data.
            GameMain.player.isGuided = 1;  //清掉引导标记
            UI_Guide.Instance.closeBtnHandle();//强制引导流程走到最后
            GameDataManager.SavePlayerData();

            // Shows the activity buttons again once the guide is gone.
            activitiesObj.SetActive(true);
            MtaForGame.TrackExitGuide();
    }
    public void Click_OpenNoviceGift() {
        OpenUI("UI_gift");
    }
    public Button btnWheel;
    public Button btnCheckin;
    public GameObject activitiesObj;

    public Button btnVip;

    /// <summary>
    /// These constants are indexes into vipSpritesName for GetVipSprite. Several share the same
    /// value, so they get the same icon; for example, every constant with 0 loads the first name.
    /// </summary>
    public const int VIPICON_WATCHADSGETDIAMOND = 0; //看广告获取钻石
    public const int VIPICON_LUCKYWHEEL = 1;//幸运转盘
    public const int VIPICON_DESTROYHERO = 0;//摧毁英雄

    public const int VIPICON_STRUCTURESPEEDUP = 5;//建筑加速

    public const int VIPICON_REFRESHTAVERN = 0;//刷新酒馆
    public const int VIPICON_BUILDQUEUE = 2;    //建造队列
    public const int VIPICON_ONHOOKSPEEDUP = 4;    //核心加速

    public const int VIPICON_FIGHTRETURNSTRENGTH = 3;   //矿井满了，返回战场
    public const int VIPICON_DOUBLECOINS = 0;           //金币双倍
    public const int VIPICON_ONHOOKDOUBLEREWARD = 2;        //核心奖励双倍


    public const int VIPICON_PLAYER = 6;//vip头像角标
    /// <summary>
    /// The order must match the constants above. Index 6 is "player_vip", the same string as
    /// vipPlayerHeadIcon.
    /// </summary>
    private string[] vipSpritesName = { "ui_vip_button_use",
        "turntable_video_vip", "ui_vip_button_1", "ui_vip_button_2","ui_vip_speedup_button","ui_build_button_vip","player_vip" };
    public int DiamondAndGoldType = 0;   //0：钻石购买回城点数量    1：钻金购买驻扎召唤道具
    public Sprite GetVipSprite(int _type)
    {
        // Only the upper bound is checked: indexes 7 and above return null, and other indexes are
        // loaded by name through ResourcesManager.
        if (_type < vipSpritesName.Length)
        {
            return ResourcesManager.LoadIconSprite(vipSpritesName[_type]);
        }
        return null;
    }
    private string vipPlayerHeadIcon = "player_vip";
    public string VipPlayerIcon {

        get {
            return vipPlayerHeadIcon;

        }
    }
    public void ClickVip() {
        OpenUI("UI_vip");
    }
    public void ClickCheckin() {
        // Opens the panel only if GameDataManager.HaveTownHall(2) holds. Otherwise the hint text,
        // formatted with 2, is shown for one second.
        if (!GameDataManager.HaveTownHall(2)) {
            ShowTextRemind(string.Format(TextConstant.needhint_needtownhalllevel, 2));
            return;
        }
        OpenUI("UI_Sign_in");


    }

    public void ClickBtnWheel() {
        // Uses the same gate as check-in, but with 3.
        if (!GameDataManager.HaveTownHall(3)) {
            ShowTextRemind(string.Format(TextConstant.needhint_needtownhalllevel, 3));
            return;
        }
        OpenUI("UI_Luckyturntable");

    }

    public Transform AdsSpeedupBtn0Pos; //两个按钮的位置
    public Transform AdsSpeedupBtn1Pos;

    public UI_Ads_Button adsBtn;

    int noviceGiftState = 0;//0显示礼物图标  1显示倒计时   2不显示图片

    [HideInInspector]
    public float doubleCoinTime = 0; //金币双倍剩余时间

    public GameObject GoDoubleCoinTime;
    public Image ImgDoubleCoinTime;

    /// <summary>
    /// Cleared by OpenUI for most panels and set again 0.3 seconds after CloseUI through
    /// DelayClick.
    /// </summary>
    public bool CanClickBuilding = true;

    /// <summary>
    /// Positions the ad buff button only when ads are on and either no guide object exists or the
    /// guide is running.
    /// </summary>
    public void SpawnAdsBuffBtn()
    {
        if(!GameConfig.ShowAds)
        {
            return;
        }

        if (UI_Guide.Instance != null && !UI_Guide.Instance.isGuide)
        {
            return;
        }
        adsBtn.transform.localScale = Vector3.one;
        // The two-argument Vector3 sets z to 0. The button goes to world x -50, level with
        // AdsSpeedupBtn0Pos.
        adsBtn.transform.position = new Vector3(-50f, AdsSpeedupBtn0Pos.position.y);
    }
  

    public void CheckMainQuestBtn() {
        
    }

    bool isShowMainTaskPanel = true;


    /// <summary>
    /// Returns a ratio between reference and screen pixels. For example, with a 1080x1920 reference
    /// and matchWidthOrHeight exactly 1, a 960-pixel-high screen gives 1920/960 = 2. A 540-wide
    /// portrait screen gives 1080/540 = 2, and a 2160-wide landscape screen gives 1080/2160 = 0.5.
    /// </summary>
    public float GetScreenScale()
    {
        CanvasScaler cs = gameObject.GetComponent<CanvasScaler>();

        if (cs.matchWidthOrHeight == 1) {
            return cs.referenceResolution.y / Screen.height;
        }
        else if (Screen.width < Screen.height) {
            return cs.referenceResolution.x / Screen.width;
        }
        else {
            return cs.referenceResolution.x / Screen.width;
        }
    }

    /// <summary>
    /// Flips the remembered state and slides the task panel to match it.
    /// </summary>
    public void ClickShowHideMainTaskBtn() {

        if (isShowMainTaskPanel == true) {
            isShowMainTaskPanel = false;
            ShowMainQuestPanel(isShowMainTaskPanel);
        }
        else {
            isShowMainTaskPanel = true;
            ShowMainQuestPanel(isShowMainTaskPanel);
        }
    }

    /// <summary>
    /// Lets the guide force a state instead of toggling it.
    /// </summary>
    public void ShowMainQuestPanelForGuide(bool isShow) {
        isShowMainTaskPanel = isShow;
        ShowMainQuestPanel(isShowMainTaskPanel);
    }
    public void ShowMainQuestPanel(bool isShow) {
        if (isShow == false) {
            // Converts the panel's rect width into world units. For example, a width of 400 with a
            // scale of 2 moves it to x -200, off the left edge, in a 0.2 second DOTween move.
            float width = taskMainContent.GetComponent<RectTransform>().rect.width / GetScreenScale();
            taskMainContent.transform.DOMoveX(-width, 0.2f);
        }
        else {
            taskMainContent.transform.DOMoveX(0, 0.2f);
        }
    }
    public void ClickMainTaskPanel() {

    }
    public static UIManager Instance {
        get {
            return instance;
        }
    }

    /// <summary>
    /// The click needs a cake shop, either the player flag or an existing building. It is ignored
    /// while a bonus is still counting down.
    /// </summary>
    public void ClickAdsDoubleCoinBtn() {
        if (GameMain.player.haveCakeShop == 0 && !GameDataManager.HaveCakeShop()) {
            ShowTextRemind(TextConstant.needhint_needcakeshop);
            return;
        }
        if (GameConfig.DoubleCoinsTime > 0) {
            return;
        }

        MtaForGame.TrackClickAdsButton(777);

        //广告双倍
        if(GameConfig.SHOWVIPMODE)
        {
            UI_build_hh_submenu_warm.Instance.InitForVip(ShowDoubleCoinAdsVip, null, "", TextConstant.watchadsfordoublecoins);
        }
        else
        {
            UI_build_hh_submenu_warm.Instance.Init(ShowDoubleCoinAds, null, "", TextConstant.watchadsfordoublecoins);
        }

    }

    private void ShowDoubleCoinAdsVip()
    {
        // Resets the remaining time to the full duration; Update then counts it down.
        GameConfig.DoubleCoinsTime = GameConfig.doubleCoinsTime;
    }

    private void ShowDoubleCoinAds()
    {
        GameMain.Instance.ShowAds(null, 777);
    }

    /// <summary>
    /// The canvas stops drawing on the main display while its objects stay active. ShowMainCanvas
    /// restores display 0.
    /// </summary>
    public void HideMainCanvas()
    {
        myCanvas.targetDisplay = 1;
    }

    public void ShowMainCanvas()
    {
        myCanvas.targetDisplay = 0;
    }

    /// <summary>
    /// pos must be a valid index into text_Preview. Only that text stays active while the main
    /// canvas is sent away.
    /// </summary>
    public void ShowPreviewText(string content, int pos)
    {
        HideMainCanvas();
        previewCanvas.SetActive(true);
        // Every other preview text is switched off, so a text left from an earlier call does not
        // stay visible.
        for (int i = 0; i < text_Preview.Length; i++) {
            text_Preview[i].gameObject.SetActive(i == pos);
        }
        text_Preview[pos].text = content;
    }

    public void HidePreviewText()
    {
        ShowMainCanvas();
        previewCanvas.SetActive(false);
    }

    public void CheckGiftBtnState()
    {
        if (GameDataManager.giftList.Count == 0) {
            NoviceGiftGo.SetActive(false);
        }
        else {
            NoviceGiftGo.SetActive(true);
        }
    }

    void Start() {
        CheckGiftBtnState();
        btnVip.onClick.AddListener(ClickVip);
        btnWheel.onClick.AddListener(ClickBtnWheel);
        BtnAddCoins.onClick.AddListener(ClickAddCoins);

        BtnAddTicket.onClick.AddListener(ClickAddTicket);
        btnCheckin.onClick.AddListener(ClickCheckin);
        BtnNoviceGift.onClick.AddListener(Click_OpenNoviceGift);

        // Child 0 is the label shown while buildings are visible, as Click_ShowHideBuildings
        // toggles it, and it takes label index 1. Child 1 takes index 0.
        btn_showbuildings.transform.GetChild(0).GetComponent<Text>().text = TextConstant.mainmenu_hidebtnlabels[1];
        btn_showbuildings.transform.GetChild(1).GetComponent<Text>().text = TextConstant.mainmenu_hidebtnlabels[0];

        btnCheckin.GetComponentInChildren<Text>().text = TextConstant.checkintitle;
        btnWheel.GetComponentInChildren<Text>().text = TextConstant.wheeltitle;
        // Moves each hint under this persistent transform. Assigning parent keeps each hint's
        // world position.
        for (int i = 0; i < MapBuildingManager.hint.Count; i++) {
            MapBuildingManager.hint[i].transform.parent = this.transform;
        }


        SpawnAdsBuffBtn();
    }

    /// <summary>
    /// Removes the same handlers that Awake added, so the event center keeps no callbacks into a
    /// destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        EventCenter.RemoveListener<int>(EventCenter.EventType.RewardAdsLoaded, RewardAdsLoaded);
        EventCenter.RemoveListener<int>(EventCenter.EventType.RewardedAdClosed, RewardAdsClose);
    }
    /// <summary>
    /// An ad becoming ready shows both ad buttons, and RewardAdsClose hides both.
    /// </summary>
    public void RewardAdsLoaded(int _e)
    {
        this.GoDoubleCoinTime.SetActive(true);
        this.adsBtn.gameObject.SetActive(true);
    }

    public void RewardAdsClose(int _e)
    {
        this.GoDoubleCoinTime.SetActive(false);
        this.adsBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs the double-coin countdown in whole-second steps.
    /// </summary>
    void Update() {
        timedelay += Time.deltaTime;
        if (timedelay >= 1f) {

            // The timer is set to 0 rather than reduced by 1, so each tick comes after at least
            // one full second of frames.
            timedelay = 0;
            if (GameConfig.DoubleCoinsTime > 0) {
                GameConfig.DoubleCoinsTime--;
                // The fill shows remaining time as a share of the full bonus duration.
                ImgDoubleCoinTime.fillAmount = (GameConfig.DoubleCoinsTime - timedelay) / GameConfig.doubleCoinsTime;
            }

        }
    }

    /// <summary>
    /// Returns at once when there is no player or no template for the area after OpenAreaIndex.
    /// </summary>
    public void CheckExtendMap() {
        if (GameMain.player == null) return;

        AreaExtend template = AreaExtendTemplateManager.GetAreaExtendTemplate(GameMain.player.OpenAreaIndex + 1);
        if (template == null) return;
        int[] ids = template.GetItemIds();
        int[] count = template.GetItemCount();
        int condiSatisfyCount = 0;  //满足条件的个数统计

        // Pairs ids[i] with count[i] and counts each item the bag holds enough of, so count must
        // be at least as long as ids.
        for (int i = 0; i < ids.Length; i++) {
            if (GameMain.player.bag.GetItemCountByTemplateId(ids[i]) >= count[i]) {
                condiSatisfyCount += 1;
            }
        }
    }

    public void ShowTextRemind(string content, int secs = 1) {
        // Turns a literal backslash-n from text data into a real line break.
        content = content.Replace("\\n", "\n");
        textRemindAuto.transform.GetChild(0).GetComponent<Text>().text = content;
        textRemindAuto.transform.SetAsLastSibling();
        textRemindAuto.SetActive(true);
        // A new call does not stop an earlier coroutine, so each coroutine hides the shared object
        // when its own wait ends, whatever message is showing then.
        StartCoroutine(ShowTextRemind(secs));
    }

    /// <summary>
    /// This overload has the same name but takes an int; it hides the notice after secs seconds.
    /// </summary>
    IEnumerator ShowTextRemind(int secs) {
        yield return new WaitForSeconds(secs);
        textRemindAuto.SetActive(false);
    }


    /// <summary>
    /// 设置主UI，进入和离开战斗界面是用到
    /// </summary>
    public void SetBattleNeedHideUI(bool enabled) {

        //战场需要隐藏的UI-----------------
        //设置UI有效性，设置成失效后，该UI下的所有子面板交互失效
        //与setactive(false)不同，这样可以避免反复激活界面
        Debugger.Log("SetBattleNeedHideUI>>>>>>>>>>>>>", Debugger.DebuggerColor.Red);
        // A null array does nothing. Each entry is switched through its CanvasGroup, so
        // interaction on all of its children follows it.
        if (BattleNeedHideUI != null) {

            for (int i = 0; i < BattleNeedHideUI.Length; i++) {
                SetCanvaseGroupEnabled(BattleNeedHideUI[i], enabled);


            }
        }
    }

    /// <summary>
    /// Objects without a CanvasGroup are left as they are. The GameObject's active state never
    /// changes here.
    /// </summary>
    public void SetCanvaseGroupEnabled(GameObject go, bool enabled) {
        if (go != null) {
            CanvasGroup canvasGroup = go.GetComponent<CanvasGroup>();

            if (canvasGroup != null) {
               
                // Alpha 0 with raycasts off makes the group invisible and unclickable while it
                // stays active.
                canvasGroup.alpha = enabled ? 1 : 0;
                canvasGroup.interactable = enabled;
                canvasGroup.blocksRaycasts = enabled;

                Debug.Log("SetCanvaseGroupEnabled===========================  name= " + go.name + " active = " + go.activeSelf);
            }
             
        }

    }

    /// <summary>
    /// 设置UI隐藏，进入和离开地图编辑模式是用到
    /// /// </summary>
    /// <param name="ishide">If set to <c>true</c> ishide.</param>
    public void SetHideUIByEditorMode(bool ishide) {

        Debugger.Log("SetHideUIByEditorMode=================", Debugger.DebuggerColor.Green);
        if (MapEditorNeedHideUI != null) {
            for (int i = 0; i < MapEditorNeedHideUI.Length; i++) {
                GameObject go = MapEditorNeedHideUI[i];


                // While the guide is running, leaving the editor does not show UI_ActivityButtons
                // again; it is only logged.
                if (go != null && go.name.Equals("UI_ActivityButtons") && UI_Guide.Instance != null && UI_Guide.Instance.isGuide && ishide == false) {
                    Debug.Log("SetHideUIByEditorMode===========================  name= " + go.name + " active = " + go.activeSelf);
                }
                else {
                    SetCanvaseGroupEnabled(go, !ishide);
                }

            }
        }
    }


    /// <summary>
    /// Uses the same list as editor mode, but any object whose name contains UI_MainMenu_Bottom
    /// keeps its state. There is no guide exception here.
    /// </summary>
    public void SetRoadEditorMode(bool ishide) {
        if (MapEditorNeedHideUI != null) {
            for (int i = 0; i < MapEditorNeedHideUI.Length; i++) {
                if (MapEditorNeedHideUI[i] != null && !MapEditorNeedHideUI[i].name.Contains("UI_MainMenu_Bottom"))
                    SetCanvaseGroupEnabled(MapEditorNeedHideUI[i], !ishide);
            }
        }
    }

    //买金币按钮
    public void ClickAddCoins() {
    }

    //买抽卡券
    public void ClickAddTicket() {
    }


    #region 控件提醒相关
    /// <summary>
    /// Only title1 has its line breaks converted here; the content is converted inside the
    /// coroutine.
    /// </summary>
    public void ShowCommonRemind(string title,int titleQuality, string title1, string content, Vector3 pos) {

        string subtitle = title1.Replace("\\n", "\n");
        RemindCommon.transform.position = pos;
        // Starting it by string name lets StopCoroutine("SetCommonRemind") stop it. The quality
        // travels as text and is parsed back to an int.
        StartCoroutine("SetCommonRemind", new string[] { title, subtitle, content ,titleQuality.ToString()});
    }

    /// <summary>
    /// Expects the notice's children in the order title, subtitle, content.
    /// </summary>
    IEnumerator SetCommonRemind(string[] contents) {


        int titleQuality = int.Parse(contents[3]) ;

        RemindCommon.transform.SetAsLastSibling();
        RemindCommon.SetActive(true);

        // title颜色设置

        Text title = RemindCommon.transform.GetChild(0).GetComponent<Text>();
        title.text = contents[0];
        Outline titleBorder = title.GetComponent<Outline>();
        if (titleBorder != null) {
            Color outlineColor;
            // titleQuality indexes GameConfig.QualityOutlineColor, so it must stay within that
            // array.
            ColorUtility.TryParseHtmlString(GameConfig.QualityOutlineColor[titleQuality], out outlineColor);
            titleBorder.effectColor = outlineColor;
        }

        RemindCommon.transform.GetChild(1).GetComponent<Text>().text = contents[1];

        Text contentText = RemindCommon.transform.GetChild(2).GetComponent<Text>();
        contentText.text = contents[2].Replace("\\n", "\n");


        yield return new WaitForSeconds(1f);
        RemindCommon.SetActive(false);
    }

    /// <summary>
    /// Null and empty strings are allowed; the coroutine hides the matching child.
    /// </summary>
    public void ShowRemind_Produce(string title, string title1, string content, Vector3 pos) {
        if (title1 != null) {
            title1 = title1.Replace("\\n", "\n");
        }
        if (content != null && !content.Equals("")) {
            content = content.Replace("\\n", "\n");
        }
        remind_factory_Buss.transform.position = pos;
        // Takes the same string-name coroutine route as ShowCommonRemind.
        StartCoroutine("SetRemind_Produce", new string[] { title, title1, content });

    }

    IEnumerator SetRemind_Produce(string[] contents) {
        remind_factory_Buss.transform.SetAsLastSibling();
        remind_factory_Buss.SetActive(true);

        remind_factory_Buss.transform.GetChild(0).GetComponent<Text>().text = contents[0];

        Text subtitleText = remind_factory_Buss.transform.GetChild(1).GetComponent<Text>();
        // A null or empty subtitle or content switches its child off, so no blank line is shown.
        subtitleText.gameObject.SetActive((contents[1] != null && !contents[1].Equals("")));
        subtitleText.text = contents[1];

        Text contentText = remind_factory_Buss.transform.GetChild(2).GetComponent<Text>();
        contentText.gameObject.SetActive((contents[2] != null && !contents[2].Equals("")));
        contentText.text = contents[2];


        yield return new WaitForSeconds(1f);
        remind_factory_Buss.SetActive(false);
    }


    //全局提示框
    public void ShowRemind(string text) {
        // Each call starts its own coroutine on the shared go_Remind, which disappears one second
        // after the latest call that finishes.
        StartCoroutine("SetRemind", text);
    }

    IEnumerator SetRemind(string text) {
        go_Remind.transform.SetAsLastSibling();
        go_Remind.transform.GetChild(0).GetComponent<Text>().text = text;
        go_Remind.SetActive(true);
        yield return new WaitForSeconds(1f);
        go_Remind.SetActive(false);
    }
    #endregion

    #region 控件置灰

    /// <summary>
    /// 设置按钮置灰
    /// </summary>
    public void SetImageGray(Image image) {
        //保存普通材质，显示相对应的UI时，要重置成普通材质
        if (NormalMaterail == null && image != null) {
            // Only the first non-null image's material is kept. Every later SetImageNormal or
            // SetTextNormal call restores that one material.
            NormalMaterail = image.material;
        }

        if (image != null) {
            image.material = GrayMaterail;

        }
    }

    /// <summary>
    /// This does not capture NormalMaterail, so text restored by SetTextNormal gets whatever an
    /// image gave SetImageGray.
    /// </summary>
    public void SetTextGray(Text text) {
        if (text != null) {
            text.material = GrayMaterail;
        }
    }

    /// <summary>
    /// 设置按钮为普通状态
    /// </summary>
    public void SetImageNormal(Image image) {
        if (image != null) {
            image.material = NormalMaterail;
        }
    }


    public void SetTextNormal(Text text) {
        if (text != null) {
            text.material = NormalMaterail;
        }
    }
    #endregion
    /// <summary>
    /// Child 0 is active while buildings are shown and child 1 while they are hidden. The flag
    /// flips after the children are switched.
    /// </summary>
    public void Click_ShowHideBuildings() {
        if (isShowBuildings) {
            GameDataManager.SetAllBuildingsObjEnabled(false);
            btn_showbuildings.transform.GetChild(0).gameObject.SetActive(false);
            btn_showbuildings.transform.GetChild(1).gameObject.SetActive(true);
        }
        else {
            GameDataManager.SetAllBuildingsObjEnabled(true);
            btn_showbuildings.transform.GetChild(0).gameObject.SetActive(true);
            btn_showbuildings.transform.GetChild(1).gameObject.SetActive(false);
        }

        isShowBuildings = !isShowBuildings;
    }

    /// <summary>
    /// Unlike the toggle, this leaves isShowBuildings and the button's children unchanged.
    /// </summary>
    public void Click_HideBuildings() {
        GameDataManager.SetAllBuildingsObjEnabled(false);
    }
    /// <summary>
    /// Acts only when the flag says buildings are hidden, and it does not flip the flag.
    /// </summary>
    public void Click_ShowBuildings() {
        if (!isShowBuildings) {
            GameDataManager.SetAllBuildingsObjEnabled(true);
        }
    }

    /// <summary>
    /// Leaves map editor mode first, then cancels the building option menu if allUI is tracking it.
    /// </summary>
    public void ClickCloseMapEdior() {

        MapControl.Instance.SetMapModleEditorState(false);

        //关闭编辑地图的按钮，调用关闭建筑物编辑菜单的按钮
        if (IsUIOpenByName("UI_BuildingOption")) {
            UI_BuildingOption.Instance.click_cancel();
        }

    }

    public void ShowCloseEditorBtton(bool state) {
        btn_closeMapEditor.SetActive(state);
    }
    /// <summary>
    /// Resets the children to the buildings-shown labels before scaling the button up over 0.5
    /// seconds.
    /// </summary>
    public void ShowBuilingBtns() {
        btn_showbuildings.SetActive(true);
        btn_showbuildings.transform.GetChild(0).gameObject.SetActive(true);
        btn_showbuildings.transform.GetChild(1).gameObject.SetActive(false);
        btn_showbuildings.transform.DOScale(Vector3.one, 0.5f);
    }

    /// <summary>
    /// The button stays active at scale zero, so ShowBuilingBtns only needs to scale it back up.
    /// </summary>
    public void HideBuilingBtns() {
        btn_showbuildings.transform.DOScale(Vector3.zero, 0.5f);
    }

    /// <summary>
    /// Brings the title's parent to the front so that it draws over later panels.
    /// </summary>
    public void ShowTitle(string name) {
        text_title.transform.parent.SetAsLastSibling();
        text_title.text = name;
        // Rebind resets the animator, so the show state plays from its start. A fade time of 0
        // switches to it at once.
        titleAnim.Rebind();
        titleAnim.CrossFade(ANIM_SHOWTITLE, 0);
    }

    public void HideTitle() {
        titleAnim.CrossFade(ANIM_HIDETITLE, 0);
    }


    private void click_OpenBuildingPanel() {
        OpenUI("Panel_ChooseBuilding");
    }

    /// <summary>
    /// UI_BuildingOption is an existing singleton: it is registered in allUI and switched on
    /// instead of being loaded. Because it bypasses OpenUI(name), it does not clear
    /// CanClickBuilding or set isOpen.
    /// </summary>
    public void OpenUI(string name, Action[] action) {
        if ("UI_BuildingOption".Equals(name)) {
            if (!allUI.ContainsKey(name)) {
                allUI.Add(name, UI_BuildingOption.Instance.gameObject);
            }
            UI_BuildingOption.Instance.SetUIState(true);
        } else {
            OpenUI(name);
        }


        // If the panel already has callbacks, a second set is ignored.
        if (action != null && !actions.ContainsKey(name)) {
            actions.Add(name, action);
        }
    }

    public void ShowGetItemTip(BuoyancyPromptManager.itemTipType type,string IconName,string ItemName,int count = 1,int quality = 0)
    {
        // While the guide is running and its step index is below 12, tips are dropped.
        if (UI_Guide.Instance != null && UI_Guide.Instance.isGuide)
        {
            if( UI_Guide.Instance.guideProgress != null && UI_Guide.Instance.guideProgress.currentGuideStepIndex< 12) {
                return;
            }
        }

        // IsUIOpen reads the callback dictionary, so this can be false while the panel exists. In
        // that case OpenUI returns early on the allUI key, and no duplicate is made.
        if (!IsUIOpen("ui_build_hint_common"))
        {
            OpenUI("ui_build_hint_common");
        }
        
        
       BuoyancyPromptManager.Instance.AddItemInfoTip(type, IconName, ItemName, count, quality);
    }
    
    /// <summary>
    /// Uses the same guide gate and hint panel as ShowGetItemTip, but sends two strings with a
    /// count and quality of 0.
    /// </summary>
    public void ShowTwoTextTip(string str_1,string str_2)
    {
        if (UI_Guide.Instance != null && UI_Guide.Instance.isGuide)
        {
            if (UI_Guide.Instance.guideProgress != null && UI_Guide.Instance.guideProgress.currentGuideStepIndex < 12)
            {
                return;
            }
        }

        if (!IsUIOpen("ui_build_hint_common"))
        {
            OpenUI("ui_build_hint_common");
        }

        BuoyancyPromptManager.Instance.AddItemInfoTip(BuoyancyPromptManager.itemTipType.twoRext, str_1, str_2, 0, 0);
    }

    /// <summary>
    /// Returns null for a name that is not open.
    /// </summary>
    public GameObject GetUI(string uiName)
    {
        if (allUI.ContainsKey(uiName)) {
            return allUI[uiName];
        }
        return null;
    }



    /// <summary>
    /// 判断对应名称的UI是否已经被打开
    /// </summary>
    /// <returns>the ui open.</returns>
    /// <param name="name">Name.</param>
    public bool IsUIOpen(string name) {
        // True only for panels opened with callbacks, not for every panel in allUI.
        if (actions.ContainsKey(name)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True for any tracked panel, including UI_BuildingOption.
    /// </summary>
    public bool IsUIOpenByName(string name) {
        if (allUI.ContainsKey(name)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// OpenUI reuses an open panel, so calling this again initialises the existing panel with the
    /// new data.
    /// </summary>
    public void OpenHeroHouseInfo(string name, StructureData data) {
        OpenUI(name);
        var ui = allUI[name];
        if (ui != null) {
            var component = ui.GetComponent<UI_build_herohouse>();
            if (component) {
                component.Init(data);
            }
        }
    }
    /// <summary>
    /// Like the hero house case, this opens the panel or reuses an open one and passes the
    /// structure to its UI_build_production component.
    /// </summary>
    public void OpenProductUI(Structure structure) {
        OpenUI("UI_build_production");
        var ui = allUI["UI_build_production"];
        if (ui) {
            var component = ui.GetComponent<UI_build_production>();
            if (component) {
                component.Init(structure);
            }
        }
    }

    /// <summary>
    /// The same pattern applies to UI_build_factory.
    /// </summary>
    public void OpenFactoryUI(Structure structure) {
        OpenUI("UI_build_factory");
        var ui = allUI["UI_build_factory"];
        if (ui) {
            var component = ui.GetComponent<UI_build_factory>();
            if (component) {
                component.Init(structure);
            }
        }
    }

    /// <summary>
    /// CanClickBuilding is cleared before the early return, so opening an already open panel still
    /// blocks building clicks. UI_Guide, task_main_button, task_vip_button and UI_Loading are exempt.
    /// </summary>
    public void OpenUI(string name) {
        if (!name.Equals("UI_Guide")&&! name.Equals("task_main_button") && !name.Equals("task_vip_button") && !name.Equals("UI_Loading"))
        {
            CanClickBuilding = false;
        }
        

        if (allUI.ContainsKey(name)) return;
        // The prefab path is the two GameConfig prefixes followed by the panel name, so the name
        // must match the prefab name under Resources.
        GameObject prefab = Resources.Load(GameConfig.ResoucePath + GameConfig.UIPath + name) as GameObject;
        if (prefab == null) {
            Debug.LogError("can not load UI " + name);
        }

        // The panel is parented under this manager, so it shares the manager's canvas and survives
        // scene loads with it.
        GameObject ui = Instantiate(prefab, transform);
        allUI.Add(name, ui);


        if (name.Equals("task_main_button")) {
            // Slot 3 of MapEditorNeedHideUI is replaced by this new instance, so editor mode hides
            // the live task button.
            MapEditorNeedHideUI[3] = ui;
        }

        isOpen = true;

        // The guide is notified of every new panel except UI_townhall_upgrade. UI_build_smithy
        // also skips both the refresh and the broadcast.
        if (UI_Guide.Instance != null&&!name.Equals("UI_townhall_upgrade")) {
            if (!name.Equals("UI_build_smithy"))
            {
                UI_Guide.Instance.RefreshOpenUIState(name);
            }

            if (!name.Equals("UI_build_smithy") && EventCenter.HasEventType(EventCenter.EventType.WaitOpenUI))
            {
                EventCenter.Broadcast<int[]>(EventCenter.EventType.WaitOpenUI, new int[] { 1 });
            }
        }
    }

    /// <summary>
    /// Logs every open panel object on one line, separated by two spaces, but only while isOpen is
    /// true.
    /// </summary>
    public void PrintOpenUI() {
        if (isOpen) {
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            foreach (string uiName in allUI.Keys) {
                str.Append(allUI[uiName] + "  ");
            }
            Debugger.Log(str.ToString(), Debugger.DebuggerColor.Blue);
        }
    }

    public void DelayClick()
    {
        StartCoroutine(DelayBuldingClick());
    }

    /// <summary>
    /// The 0.3 second wait keeps the click that closed a panel from reaching a building underneath.
    /// </summary>
    IEnumerator DelayBuldingClick()
    {
        yield return new WaitForSeconds(0.3f);
        CanClickBuilding = true;
    }

    public void CloseUI(string name) {
        // Callbacks run before the panel is removed, and the entry is then dropped, so each set
        // runs once.
        if (actions.ContainsKey(name)) {
            foreach (Action action in actions[name]) {
                action();
            }
            actions.Remove(name);
        }
        if (allUI.ContainsKey(name)) {
            GameObject ui = allUI[name];
            // UI_BuildingOption is only switched off, because it is a persistent singleton.
            // Destroy takes effect at the end of the frame, but the key is removed at once, so the
            // same name can be opened again right away.
            if (!"UI_BuildingOption".Equals(name)) {
                Destroy(ui);
            } else {
                UI_BuildingOption.Instance.SetUIState(false);
            }
            allUI.Remove(name);
            // isOpen follows allUI and becomes false only when the last panel closes.
            if (allUI.Count == 0) {
                isOpen = false;
            }
        }

        // This runs even for a name that was not open, so building clicks come back after 0.3
        // seconds either way.
        DelayClick();
    }

    /// <summary>
    /// Works like CloseUI, but CanClickBuilding stays as it is, so the caller decides when building
    /// clicks return.
    /// </summary>
    public void CloseUIWithOutDelayClick(string name) {

        if (actions.ContainsKey(name))
        {
            foreach (Action action in actions[name])
            {
                action();
            }
            actions.Remove(name);
        }
        if (allUI.ContainsKey(name))
        {
            Destroy(allUI[name]);
            allUI.Remove(name);
            if (allUI.Count == 0)
            {
                isOpen = false;
            }
        }
    }

    /// <summary>
    /// IsUIOpen checks callbacks, so for a panel opened without them, OpenUI returns early and Init
    /// runs again on the existing panel.
    /// </summary>
    public void ClickExtendArea() {
        if (!IsUIOpen("UI_map_extend"))
        {
            OpenUI("UI_map_extend");
            UI_map_extend.Instance.Init();
        }
    }

    /// <summary>
    /// Unlike the mode helpers, this changes MainUI's active state directly.
    /// </summary>
    public void SetMainUIEnabled(bool enabled) {
        if (MainUI != null) {
            MainUI.SetActive(enabled);
        }
    }
    public void ShowLoadingWindow(float maxCount, Action func = null) {
        // Opens the loading panel only when no instance exists. OpenUI exempts UI_Loading from
        // clearing CanClickBuilding.
        if (UI_Loading.Instance == null) {
            OpenUI("UI_Loading");
        }
        UI_Loading.Instance.ShowWindow(maxCount, func);
    }

    //加载界面数据更新
    public void UpdateLoadingWindow() {
        // Does nothing when no loading window exists.
        if (UI_Loading.Instance != null) {
            UI_Loading.Instance.UpdateWindow();
        }
    }

    /// <summary>
    /// Shows the guide-unfinished hint for the default one second.
    /// </summary>
    public void ShowGuideComplateWarning() {
        ShowTextRemind(TextConstant.guide_needfinishedguide);
    }
}
