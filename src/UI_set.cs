/*
 * Runs the settings menu. Start builds one row for each SetItemType value below SetItemTypeCount.
 * Music, sound and notice rows show a toggle, and the other rows show a button that ClickNextPage
 * sends to its own panel: help, language, gift code or account reset. Help is a two-level list
 * read from a JSON config, and helpLevel and helpType together track which level is showing.
 * Language toggles map their index to a language code in both directions. Gift codes go to a
 * server by GET, and the reply string picks the message that is shown. Account reset rebuilds
 * player data but keeps gold and diamonds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Networking ;
using LitJson;
using UnityEngine.SceneManagement;

public class UI_set : UIBase
{

    public static UI_set Instance;

    public const string UINAME = "UI_set";

    public static GameHelpConfig gameHelpConfig;

    /// <summary>
    /// The order of these values matters. CreateItem gives toggles to values below 3 (music, sound,
    /// game notice) and buttons to the rest, and SetItemTypeCount bounds the row loop in Start.
    /// SetItemTypeNone is never built.
    /// </summary>
    public enum SetItemType
    {
        SetItemTypeNone = -1,
        SetItemTypeMusic,
        SetItemTypeSound,
        SetItemTypeGameNotice,
        SetItemTypePayTips,
        SetItemTypeConversionCode,
        SetItemTypeGamesHelp,
        SetLanguage,

        SetItemTypeCount
    }

    public Text text_title;
    public Button btn_Close;

    public GameObject setScrollView;
    public GameObject setList;

    // -----FeedBack-----

    public GameObject problemFeedBack;
    public Button btn_Close_FeedBack;
    public Button btn_Send_FeedBack;
    public Button btn_Cannel_FeedBack;
    public Button btn_Choose_FeedBack;
    public InputField feedBack_Content;
    public InputField feedBack_Email;
    public InputField feedBack_UseId;

    // -----GameHelp-----
    public GameObject gameHelpContentUIPanel;
    public Text gameHelpTextContentsList;
    public GameObject gameHelpUIPanel;
    public GameObject gameHelpScrollView;
    public GameObject gameHelpList;
    public Button btn_Close_GameHelp;
    public Button btn_Close_GameHelpContent;

    //----------
    public GameObject languagePanel;
    public Transform lanGrid;
    public GameObject lanItem;
    public Button BtnCloseLan;

    public GameObject panel_Code;
    public InputField input_gamecode;
    public Button btnGetReward;
    public Button btnCloseGamecode;
    public GameObject gamecode_remind_panel;
    public Text txtRewardCodeTitle;
    public Text txtRewardDesc;
    public Text txtInputPlaceHolder;

    public Text txtVersion;

    public Text txtHelpContentTitle;
    public Text txtHelpContentTitle1;

    /// <summary>
    /// These arrays are parallel to lantoggles and to the index-to-code switch in
    /// OnValueChangeForLanguage. Index 0, 1 and 2 must mean the same language in all four places.
    /// </summary>
    string[] lanNames = new string[] { "简体中文", "English", "繁体中文" };

    string[] lanHints = new string[] {"已切换到{0}, 重启游戏生效。",

                 "Switched to {0}, restarting the game will take effect.", "已切換到{0}，重啟遊戲生效。"};

    List<Toggle> lantoggles = new List<Toggle>();
    /// <summary>
    /// Hides every panel and the lanItem template, so only clones made in Start show up in the
    /// language grid.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        setList.SetActive(false);
        problemFeedBack.SetActive(false);
        gameHelpUIPanel.SetActive(false);
        languagePanel.SetActive(false);
        lanItem.SetActive(false);
        BtnCloseLan.onClick.AddListener(ClickCloseLan);
    }

    private void ClickCloseLan()
    {
        languagePanel.SetActive(false);
    }

    void Start()
    {
        SetText(text_title, TextConstant.setui_title);

        SetButton(btn_Close, Click_Close);

        // Init list
        for (int i = 0; i < (int)SetItemType.SetItemTypeCount; i++)
        {
            CreateItem((SetItemType)i);
        }

        // Init gameHelpConfig
        gameHelpConfig = new GameHelpConfig();
        // The file is parsed to JsonData, turned back into JSON text and mapped to a string
        // dictionary. Each value is itself JSON for one GameHelpInfo, and the keys are not used.
        Dictionary<string, string> gameHelpJdict = JsonMapper.ToObject<Dictionary<string, string>>(JsonMapper.ToObject(FileTools.LoadDataFromAB("gamehelpconfig.json")).ToJson());
        foreach (string key in gameHelpJdict.Keys)
        {
            GameHelpInfo gameHelpInfo = JsonMapper.ToObject<GameHelpInfo>(gameHelpJdict[key].ToString());

            gameHelpConfig.gameHelpInfo.Add(gameHelpInfo);
        }
        // InitConfigs runs after every entry has been added and before InitHelpTypeList, which
        // reads helpTypeTitles from the config.
        gameHelpConfig.InitConfigs();

        // End
        InitHelpTypeList();

        // FeedBack Listener
        SetButton(btn_Send_FeedBack, SendFeedBack);
        SetButton(btn_Cannel_FeedBack, CannelFeedBack);
        SetButton(btn_Close_FeedBack, CloseFeedBack);
        SetButton(btn_Choose_FeedBack, ChooseFeedBack);

        SetButton(btn_Close_GameHelp, CloseGameHelp);
        SetButton(btn_Close_GameHelpContent, CloseGameHelpContent);

        this.txtHelpContentTitle.text = TextConstant.GamesHelp;
        this.txtHelpContentTitle1.text = TextConstant.GamesHelp;


        ToggleGroup group = lanGrid.GetComponent<ToggleGroup>();
        lantoggles.Clear();
        for (int i = 0; i < lanNames.Length; i++)
        {
            GameObject item = GameObject.Instantiate<GameObject>(lanItem, lanGrid);
            item.SetActive(true);
            item.transform.localScale = UnityEngine.Vector3.one;
            // Copies i so that each toggle's delegate captures its own index. A delegate that
            // captured i itself would see lanNames.Length after the loop ends.
            int index = i;
            SetText(item.transform, 0, lanNames[i]);
            Toggle t = item.transform.GetChild(2).GetComponent<Toggle>();
            t.onValueChanged.AddListener(
               delegate (bool isOn)
               {
                   OnValueChangeForLanguage(index, isOn);
               }
               );

            t.group = group;
            lantoggles.Add(t);
        }

        btnCloseGamecode.onClick.AddListener(Click_CloseCodePanel);
        txtRewardCodeTitle.text = TextConstant.ConversionCode;

        SetText(btnGetReward.transform, 0, TextConstant.taskui_btnstate_get);

        txtInputPlaceHolder.text = TextConstant.gamecode_inputholdertext;
        SetText(txtRewardDesc, TextConstant.gamecode_desc);
        btnGetReward.onClick.AddListener(Click_GetReward);
        txtVersion.text = "V:" + Application.version;
    }

    /// <summary>
    /// Set when the language panel opens, just before the current language's toggle is switched on
    /// in code. OnValueChangeForLanguage reads it to skip the "restart to apply" hint for that one
    /// event, then clears it; ClickNextPage clears it too, for a toggle that was on already.
    /// </summary>
    bool isOpen;

    /// <summary>
    /// Only the toggle being turned on counts, and off events from the group are ignored. Index 0
    /// maps to code 6, 1 to 10 and 2 to 41, and any other index keeps 10. The code is passed to
    /// SetCurrentLanguage whether or not the hint is shown.
    /// </summary>
    private void OnValueChangeForLanguage(int index, bool isOn)
    {

        if (isOn)
        {
            int languageType=(int)SystemLanguage.English;
            switch (index)
            {
                case 0:
                    languageType = (int)SystemLanguage.Chinese;
                    break;
                case 1:
                    languageType = (int)SystemLanguage.English;
                    break;
                case 2:
                    languageType = (int)SystemLanguage.ChineseTraditional;
                    break;
                default:
                    break;
            }
            if (!isOpen)
            {
                UIManager.Instance.ShowTextRemind(string.Format(lanHints[index], lanNames[index]), 2);
            }
            else
            {
                isOpen = false;
            }


            LocalizationManager.GetInstance.SetCurrentLanguage(languageType);
        }
    }

    /// <summary>
    /// The loop starts at 1, so the first child of the scroll view is kept. Destroy takes effect at
    /// the end of the frame, so childCount and the indexes stay stable while the loop runs.
    /// </summary>
    private void ClearHelpTitleList()
    {

        for (int i = 1; i < gameHelpScrollView.transform.childCount; i++)
        {
            Destroy(gameHelpScrollView.transform.GetChild(i).gameObject);
        }
    }

    private int helpLevel;

    private int helpType;

    /// <summary>
    /// Builds level 0 of help, one row per type title. Each row is named by its type key, so
    /// GameHelpClickNextPage can read the key back with int.Parse.
    /// </summary>
    private void InitHelpTypeList()
    {

        ClearHelpTitleList();

        helpLevel = 0;
        foreach (int key in gameHelpConfig.helpTypeTitles.Keys)
        {
            string gameHelpTypeTitle = gameHelpConfig.helpTypeTitles[key];

            GameObject item = GameObject.Instantiate<GameObject>(gameHelpList);
            item.name = key.ToString();
            item.SetActive(true);
            item.transform.SetParent(gameHelpScrollView.transform);
            item.transform.localScale = UnityEngine.Vector3.one;
            SetText(item.transform, 0, gameHelpTypeTitle);
            item.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(() => GameHelpClickNextPage(item));

        }
    }

    /// <summary>
    /// Builds level 1 for the chosen helpType. Rows are named by help id rather than by type key.
    /// </summary>
    private void InitHelpSecondList()
    {

        foreach (int id in gameHelpConfig.type2HelpInfo[helpType])
        {
            string gameHelpTypeTitle = gameHelpConfig.GetConfig(id).GetName();

            GameObject item = GameObject.Instantiate<GameObject>(gameHelpList);
            item.name = id.ToString();
            item.SetActive(true);
            item.transform.SetParent(gameHelpScrollView.transform);
            item.transform.localScale = UnityEngine.Vector3.one;
            SetText(item.transform, 0, gameHelpTypeTitle);
            item.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(() => GameHelpClickNextPage(item));

        }
    }

    /**
     * 帮助页面点击进入下一页
     * **/
    private void GameHelpClickNextPage(GameObject btn)
    {

        // helpType holds a type key at level 0 and a help id at level 1, because both come from
        // the clicked row's name. For example, clicking row "3" lists the ids in type2HelpInfo[3],
        // and then clicking row "12" shows the contents of config 12.
        helpType = int.Parse(btn.name);

        if (helpLevel == 0)
        {
            ClearHelpTitleList();
            helpLevel = 1;
            InitHelpSecondList();
        }
        else if (helpLevel == 1)
        {
            gameHelpContentUIPanel.SetActive(true);

            SetText(gameHelpTextContentsList, gameHelpConfig.GetConfig(helpType).GetContents());

        }
    }


    /// <summary>
    /// Rows are cloned from setList and named with the localized item name. Types 0 to 2 get a
    /// toggle and the rest get a next button.
    /// </summary>
    private void CreateItem(SetItemType type)
    {
        GameObject item = GameObject.Instantiate<GameObject>(setList);
        item.name = ItemName(type);
        item.SetActive(true);
        item.transform.SetParent(setScrollView.transform);
        item.transform.localScale = UnityEngine.Vector3.one;

        SetItemInfo(item, type, (int)type >= 3);
    }

    private string ItemName(SetItemType type)
    {
        switch (type)
        {
            case SetItemType.SetItemTypeMusic:
                return TextConstant.Music;
            case SetItemType.SetItemTypeSound:
                return TextConstant.Sound;
            case SetItemType.SetItemTypePayTips:
                return TextConstant.PayTips;
            case SetItemType.SetItemTypeGamesHelp:
                return TextConstant.GamesHelp;
            case SetItemType.SetItemTypeGameNotice:
                return TextConstant.GameNotice;
            case SetItemType.SetLanguage:
                return TextConstant.ChooseLanguage;
            case SetItemType.SetItemTypeConversionCode:
                return TextConstant.ConversionCode;
            default:
                break;
        }

        return null;
    }

    private Sprite GetItemSprite(SetItemType type)
    {
        string name = string.Empty;
        switch (type)
        {
            case SetItemType.SetItemTypeMusic:
                name = "ui_set_music_icon";
                break;
            case SetItemType.SetItemTypeSound:
                name = "ui_set_sound_icon";
                break;
            case SetItemType.SetItemTypePayTips:
                name = "ui_set_Reset_icon";
                break;
            case SetItemType.SetItemTypeGamesHelp:
                name = "ui_set_help_icon";
                break;
            case SetItemType.SetItemTypeGameNotice:
                name = "ui_set_inform_icon";
                break;
            case SetItemType.SetLanguage:
                name = "ui_set_language_icon";
                break;
            case SetItemType.SetItemTypeConversionCode:
                name = "ui_set_cdkey_icon";
                break;
            default:
                break;
        }

        return ResourcesManager.LoadIconSprite(name);
    }

    /// <summary>
    /// The row's children are used by position: 0 is the label, 1 the icon, 2 the toggle and 3 the
    /// next button. Both the toggle and the button are wired for every row, and isNext only decides
    /// which of the two is visible.
    /// </summary>
    private void SetItemInfo(GameObject item, SetItemType type, bool isNext)
    {
        SetText(item.transform, 0, ItemName(type));

        SetImage(item.transform, 1, GetItemSprite(type));

        Button button = item.transform.GetChild(3).GetComponent<Button>();
        button.onClick.AddListener(
        delegate ()
        {
            ClickNextPage(type);
        }
        );

        Toggle toggleBtn = item.transform.GetChild(2).GetComponent<Toggle>();
        toggleBtn.name = ItemName(type);
        toggleBtn.onValueChanged.AddListener(
        delegate (bool isOn)
        {
            OnValueChanged(isOn, type);
        }
        );
        // Music and sound toggles start from the stored GameConfig flags. Every other toggle
        // starts on, and OnValueChanged ignores those types.
        toggleBtn.isOn = true;
        if (type == SetItemType.SetItemTypeMusic)
        {
            toggleBtn.isOn = GameConfig.IsMusicOn;
        }
        else if (type == SetItemType.SetItemTypeSound)
        {
            toggleBtn.isOn = GameConfig.IsSoundOn;
        }

        if (isNext)
        {
            button.gameObject.SetActive(true);
            toggleBtn.gameObject.SetActive(false);
        }
        else
        {
            button.gameObject.SetActive(false);
            toggleBtn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// While the language panel is open, the first close only hides that panel. A second close
    /// shuts the menu and shows the main bottom bar again.
    /// </summary>
    void Click_Close()
    {

        if (this.languagePanel.activeSelf)
        {
            this.languagePanel.SetActive(false);
            return;
        }
        
        UIManager.Instance.CloseUI(UINAME);

        UI_MainMenu_Bottom.Instance.Show();
    }

    /// <summary>
    /// Only music and sound change state, by writing the matching GameConfig flag. Game notice and
    /// all other types do nothing here.
    /// </summary>
    public void OnValueChanged(bool isOn, SetItemType setItemType)
    {
        switch (setItemType)
        {
            case SetItemType.SetItemTypeMusic:
                if (isOn)
                {
                    GameConfig.IsMusicOn = true;

                }
                else
                {
                    GameConfig.IsMusicOn = false;
                }

                break;
            case SetItemType.SetItemTypeSound:
                if (isOn)
                {
                    GameConfig.IsSoundOn = true;
                }
                else
                {
                    GameConfig.IsSoundOn = false;
                }
                break;
            case SetItemType.SetItemTypeGameNotice:

                break;
            default:
                break;
        }
    }

    public void ClickNextPage(SetItemType setItemType)
    {
        switch (setItemType)
        {
            case SetItemType.SetItemTypeGamesHelp:
                gameHelpUIPanel.SetActive(true);
                break;
            case SetItemType.SetLanguage:
                this.languagePanel.SetActive(true);
                // Switches on the toggle for the current language code (6, 10 or 41 map back to
                // index 0, 1 or 2) and tells the group about it. Any other code leaves the toggles
                // as they are.
                isOpen = true;
                switch (LocalizationManager.GetInstance.curLanguage)
                {
                    case (int)SystemLanguage.Chinese:
                        this.lantoggles[0].isOn = true;
                        this.lanGrid.GetComponent<ToggleGroup>().NotifyToggleOn(lantoggles[0]);
                        break;
                    case (int)SystemLanguage.English:
                        this.lantoggles[1].isOn = true;
                        this.lanGrid.GetComponent<ToggleGroup>().NotifyToggleOn(lantoggles[1]);
                        break;
                    case (int)SystemLanguage.ChineseTraditional:
                        this.lantoggles[2].isOn = true;
                        this.lanGrid.GetComponent<ToggleGroup>().NotifyToggleOn(lantoggles[2]);
                        break;
                    default:
                        break;
                }
                isOpen = false;
                break;
            case SetItemType.SetItemTypeConversionCode:
                panel_Code.SetActive(true);
                break;
            case SetItemType.SetItemTypePayTips:
                // A confirm dialog is opened with ResetAccount as its callback, so nothing is
                // reset until the player confirms.
                UI_build_hh_submenu_warm.Instance.Init(ResetAccount, null, TextConstant.PayTips, "重置过程请保持网络畅通，只保留金币，钻石和邮件。是否重置？");

                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Order matters here. Gold and diamonds are read before GameMain.player is replaced and are
    /// then copied into the new PlayerData. The quest instance is cleared before CheckMainQuestion,
    /// and the bag grids are rebuilt before both saves. The local PVE data is reinitialised after
    /// saving.
    /// </summary>
    private void ResetAccount()
    {
        GameMain.Instance.isResetAccount = true;
        UIManager.Instance.CloseUI(UI_Guide.UINAME);
        GameMain.Instance.goldCount = 0;
        GameDataManager.buildings.Clear();
        GameDataManager.gameData = new GameData();
        int gold = GameMain.player.goldCoin;
        int diamond = GameMain.player.diamond;
        GameMain.player = new PlayerData();
        GameMain.player.goldCoin = gold;
        GameMain.player.diamond = diamond;
        GameMain.player.GoldcoinAverageValue = 0;
        PlayerPrefs.SetInt(GameConfig.TempCoinSaveCount, 0);
        PlayerPrefs.SetString("guidesaveflag", "");
        GameMain.player.mainQuestInstance = null;
        GameMain.player.CheckMainQuestion();
        GameMain.player.bag.InitBagGrids();
        GameDataManager.SavePlayerData();
        GameDataManager.SaveGameData_Net();
        PlayerPrefs.SetInt("noviceGiftState", 0);

        // reset pve
        LocalDataManager.Init();

        UI_hint_common.Instance.Show2(TextConstant.resetaccountsucchint, null, null, null);
    }

    /// <summary>
    /// Only the reply texts "0" and "1" produce a message. Any other reply is ignored without
    /// notice.
    /// </summary>
    public void BindResult(UnityWebRequest uwr)
    {
        


        string res = uwr.downloadHandler.text;

        if (res.Equals("0"))
        {
            Debug.Log("---------------------------------------绑定失败");
            UIManager.Instance.ShowRemind("绑定失败");

        }
        else if (res.Equals("1"))
        {
            Debug.Log("---------------------------------------绑定成功" );
            UIManager.Instance.ShowRemind("绑定成功");

           
           
        }



    }

    void Click_CloseCodePanel()
    {
        panel_Code.SetActive(false);
    }

    private void Click_GetReward()
    {
        string code = input_gamecode.text;
        Debug.Log(">>>>>>>>>>>>>>>>>" + code);
        SendCode(code);
    }

    private void SendCode(string _code)
    {
        // GlobalSetting.rewardcodeurl is filled with the device uuid as argument 0 and the typed
        // code as argument 1, and the code is inserted as typed.
        string url = string.Format(GlobalSetting.rewardcodeurl, NetworkManager.uuid, _code);
        Debug.Log("---------------------:" + url);
        NetworkManager.Get(url, getRewardResult);
    }

    /// <summary>
    /// Reply "0" and reply "2" each show their own warning. Reply "1" also broadcasts a mail
    /// red-point event with value 1 and closes the code panel. Any other reply shows "Error".
    /// </summary>
    public void getRewardResult(UnityWebRequest request)
    {
        string result = request.downloadHandler.text;
        Debug.Log("&&&&&&getRewardResult&&&&&&&&&&: " + result);
        string showtext = "Error";
        if (result.Equals("0"))
        {
            showtext = TextConstant.gamecodewarnninghint0;
        }
        else if (result.Equals("1"))
        {
            EventCenter.Broadcast<int>(EventCenter.EventType.MailRedPoint, 1);
            showtext = TextConstant.gamecodewarnninghint1;
            Click_CloseCodePanel();
        }
        else if (result.Equals("2"))
        {
            showtext = TextConstant.gamecodewarnninghint2;
        }

        UIManager.Instance.ShowRemind(showtext);
    }

    void SendFeedBack()
    {
        Debug.Log("Problem FeedBack:发送");
        Debug.Log("填写的内容:" + feedBack_Content.text);
        Debug.Log("Email:" + feedBack_Email.text);
        Debug.Log("User Id:" + feedBack_UseId.text);
        Debug.Log("选择照片Url:");
    }

    void CannelFeedBack()
    {
        problemFeedBack.SetActive(false);
    }

    void ChooseFeedBack()
    {
        GalleryManager.Instance.GetPhoto(GetPhotoType.Gallery, (Texture texture) =>
        {
            Debug.LogWarning("...ChooseFeedBack...");
        }, false);
    }

    void CloseFeedBack()
    {
        problemFeedBack.SetActive(false);
    }

    /// <summary>
    /// Acts as a back button. At level 1 it rebuilds the type list, which also resets helpLevel to
    /// 0, and at level 0 it hides the help panel.
    /// </summary>
    void CloseGameHelp()
    {
        if (helpLevel == 0)
        {
            gameHelpUIPanel.SetActive(false);
        }
        else if (helpLevel == 1)
        {
            helpLevel = 0;
            InitHelpTypeList();
        }
    }

    void CloseGameHelpContent()
    {
        Debug.Log("Game help Content:关闭");
        gameHelpContentUIPanel.SetActive(false);
    }

    void Update()
    {
    }
}
