/*
 * Boots the whole game through a test host and drives it like a player, checking player data,
 * buildings, saved files and panel state. Each test boots a fresh copy into its own temporary
 * folder and waits for the main scene. It then works the UI through host commands such as "click
 * name" or through direct manager calls. Time passes only through EngineHost.Wait and
 * EngineHost.Step, so every delay a check depends on is written out. The tests share static state
 * in GlobalSetting, LocalServer and GameConfig, so parallel runs are turned off, and tests that
 * swap a server value restore it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// The "N" format gives 32 hex digits with no dashes, so each call names a new folder that does
    /// not exist yet. StartTown creates it before copying; StartGame passes it to Host.Boot as it
    /// is.
    /// </summary>
    static string NewFolder() { return Path.Combine(Path.GetTempPath(), "gametest_" + Guid.NewGuid().ToString("N")); }
    /// <summary>
    /// Uses plain concatenation, not Path.Combine, so any separators must come from the two
    /// settings themselves.
    /// </summary>
    static string LocalFile(string name) { return GlobalSetting.PATH_LOCAL_WRITE + GlobalSetting.PackagePathByPlatform + name; }
    /// <summary>
    /// The first line of the local data-file list is the version. Tests expect "1" after a first
    /// install and "2" after a download. First throws if the file is empty.
    /// </summary>
    static string Version() { return File.ReadLines(LocalFile("datafilelist.txt")).First(); }

    static void StartGame()
    {
        Host.Boot(NewFolder());
        Assert.True(Host.WaitForMain());
    }

    /// <summary>
    /// Runs one engine step between OpenUI and the lookup, so the panel's component is fetched
    /// after the engine has had a frame.
    /// </summary>
    static T Open<T>(string name)
    {
        UIManager.Instance.OpenUI(name);
        EngineHost.Step();
        return UIManager.Instance.GetUI(name).GetComponent<T>();
    }

    /// <summary>
    /// Returns the folder so a test can boot the same saved town again.
    /// </summary>
    static string StartTown()
    {
        string folder = NewFolder(), town = Path.Combine(Application.streamingAssetsPath, "..", "example", "town");
        Directory.CreateDirectory(folder);
        // GetFiles lists only the top level, so subfolders of the example town are not copied.
        foreach (string file in Directory.GetFiles(town)) File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
        Host.Boot(folder);
        Assert.True(Host.WaitForMain());
        EngineHost.Wait(0.4f);
        return folder;
    }

    /// <summary>
    /// Builds a throwaway quest of type 1 with one condition keyed by MathTools.GetInt(type, param)
    /// and returns that condition. The quest is never added to the player, but the tests that use
    /// it still expect nowAmount to rise from QuestionManager events. It is internal so PanelTests
    /// can use it too.
    /// </summary>
    internal static QuestCondition Counting(GameConfig.SMALLTYPES type, int param)
    {
        QuestionInstance quest = new QuestionInstance { questType = 1 };
        quest.questConditions.Add(new QuestCondition(MathTools.GetInt((int)type, param), "", 0, 10, 0, -1));
        return quest.questConditions[0];
    }

    static string Remind() { return UIManager.Instance.textRemindAuto.GetComponentInChildren<Text>().text; }

    /// <summary>
    /// Writes the template id straight onto the town hall, with no upgrade or cost. With 1302 the
    /// town hall passes the level-2 gate but not the level-3 one.
    /// </summary>
    static void SetTownHall(int templateId) { GameDataManager.GetTownHall().structureData.templateId = templateId; }

    // boot screen
    [Fact]
    public void FirstRunCopiesTheDataFilesAndLoadsTheMainScene()
    {
        StartGame();
        Assert.Equal("1", Version());
        Assert.True(File.Exists(LocalFile("questtemplate")));
        Assert.NotEmpty(GameConfig.loadingTipStr);
        Assert.False(string.IsNullOrEmpty(NetworkManager.uuid));
        Assert.True(NetworkManager.serverTime > 0);
        // A fresh game starts with three buildings; the example town has five.
        Assert.Equal(3, GameDataManager.buildings.Count);
    }

    [Fact]
    public void ASavedTownLoadsAndItsHeroHouseUpgradesFromItsPanel()
    {
        string folder = StartTown();
        Assert.Equal(5, GameDataManager.buildings.Count);
        Assert.Equal(1000, GameMain.player.goldCoin);
        Assert.True(UIManager.Instance.IsUIOpenByName(task_vip_button.UINAME));
        // Commands address objects by their scene name.
        Host.Command("click build_herohouse_1");
        Host.Command("click Btn_Upgrade");
        Host.Command("click btn_Ok");
        // Waits just past the upgrade time; HeroHouseUpgradeNeedsItsCostThenLevelsUp reaches the
        // same template after the same wait.
        EngineHost.Wait(10.1f);
        // Kept so the test can show that the reboot loads a new PlayerData object instead of
        // reusing the old one.
        PlayerData before = GameMain.player;
        Host.Boot(folder);
        EngineHost.Wait(1);
        // A second boot of an existing folder stops at the retry prompt, as the next test shows,
        // so the click is needed to reach the main scene.
        Host.Command("click btnRetry");
        Assert.True(Host.WaitForMain());
        Assert.Equal(102, GameDataManager.buildings[1].templateId);
        Assert.NotSame(before, GameMain.player);
        // The upgrade cost 500 of the 1000 gold, and both that and the new template survived the
        // reboot.
        Assert.Equal(500, GameMain.player.goldCoin);
    }

    [Fact]
    public void NewerServerVersionAsksAndDownloadsOnOk()
    {
        string folder = NewFolder();
        Host.Boot(folder);
        Host.WaitForMain();
        Host.Boot(folder);
        EngineHost.Wait(1);
        // After the second boot the main scene is not loaded yet, because the game is waiting on
        // the prompt.
        Assert.True(GameMain.Instance == null);
        Assert.True(UI_GameInit.Instance.retryConfirm.activeSelf);
        // An empty reply from the host means the click was handled.
        Assert.Equal("", Host.Command("click btnRetry"));
        Assert.True(Host.WaitForMain());
        Assert.Equal("2", Version());
    }

    [Fact]
    public void FailedDownloadShowsRetryAndRetryStartsAgain()
    {
        string folder = NewFolder();
        Host.Boot(folder);
        Host.WaitForMain();
        string help = File.ReadAllText(LocalFile("gamehelpconfig"));
        // The real server URL is kept so it can be restored before the final retries.
        string server = GlobalSetting.FileServerURL, half = Path.Combine(folder, "half");
        string listOnly = Path.Combine(half, "hanggamedata", "zalvavia", GlobalSetting.PackagePathByPlatform), list = Path.Combine(listOnly, "datafilelist.txt");
        Directory.CreateDirectory(listOnly);
        File.Copy(Path.Combine(server.Substring("file://".Length), "hanggamedata", "zalvavia", GlobalSetting.PackagePathByPlatform, "datafilelist.txt"), list);
        Host.Boot(folder);
        // Swapped after Boot and before the wait; the later steps rely on the half server being
        // used from then on.
        GlobalSetting.FileServerURL = "file://" + half;
        EngineHost.Wait(1);
        // With the list hidden, the retry fails again and the prompt comes back.
        File.Move(list, list + ".away");
        Host.Command("click btnRetry");
        EngineHost.Wait(1);
        Assert.True(GameMain.Instance == null);
        Assert.True(UI_GameInit.Instance.retryConfirm.activeSelf);
        File.Move(list + ".away", list);
        Host.Command("click btnRetry");
        EngineHost.Wait(1);
        Host.Command("click btnRetry");
        EngineHost.Wait(1);
        Assert.True(GameMain.Instance == null);
        Assert.True(UI_GameInit.Instance.retryConfirm.activeSelf);
        // Neither the version nor gamehelpconfig changed, so a failed download leaves the local
        // files untouched.
        Assert.Equal("1", Version());
        Assert.Equal(help, File.ReadAllText(LocalFile("gamehelpconfig")));
        GlobalSetting.FileServerURL = server;
        Host.Command("click btnRetry");
        EngineHost.Wait(1);
        Host.Command("click btnRetry");
        // Only with the real server restored do two more clicks reach the main scene with version
        // 2.
        Assert.True(Host.WaitForMain());
        Assert.Equal("2", Version());
    }

    // main UI
    [Fact]
    public void PanelsOpenOnceAndCloseRestoresBuildingClicksLater()
    {
        StartGame();
        UIManager.Instance.ShowLoadingWindow(3);
        // A loading window alone does not block building clicks.
        Assert.True(UIManager.Instance.CanClickBuilding);
        UIManager.Instance.ClickExtendArea();
        Assert.NotNull(UIManager.Instance.GetUI(UI_map_extend.UINAME));
        UIManager.Instance.OpenUI("UI_set");
        UIManager.Instance.OpenUI("UI_set");
        // Opening the same panel twice still leaves one instance.
        Assert.Single(UIManager.Instance.GetComponentsInChildren<UI_set>(true));
        Assert.False(UIManager.Instance.CanClickBuilding);
        UIManager.Instance.CloseUI("UI_set");
        EngineHost.Wait(0.1f);
        // Building clicks stay blocked for a short time after the close; they are back by 0.4 s.
        Assert.False(UIManager.Instance.CanClickBuilding);
        EngineHost.Wait(0.3f);
        Assert.True(UIManager.Instance.CanClickBuilding);
        Assert.Null(UIManager.Instance.GetUI("UI_set"));
    }

    [Fact]
    public void CheckinAndWheelNeedTheTownHallLevel()
    {
        StartGame();
        Host.Command("click btnCheckin");
        // Without town hall level 2, the click shows only a reminder and no panel.
        Assert.Equal(string.Format(TextConstant.needhint_needtownhalllevel, 2), Remind());
        Assert.Null(UIManager.Instance.GetUI("UI_Sign_in"));
        EngineHost.Wait(1.1f);
        // The reminder hides on its own within 1.1 s.
        Assert.False(UIManager.Instance.textRemindAuto.activeSelf);
        SetTownHall(1302);
        Host.Command("click btnCheckin");
        Assert.NotNull(UIManager.Instance.GetUI("UI_Sign_in"));
        Host.Command("click btnWheel");
        Assert.Null(UIManager.Instance.GetUI("UI_Luckyturntable"));
        Assert.Equal(string.Format(TextConstant.needhint_needtownhalllevel, 3), Remind());
    }

    [Fact]
    public void DoubleCoinAdNeedsACakeShopThenCountsDownAndCountsForTheAdQuest()
    {
        StartGame();
        QuestionInstance daily = new QuestionInstance(204);
        GameMain.player.AddQuestion(daily);
        // The quest is both added to the player and passed to GetQeust before its events can
        // count.
        QuestionManager.Instance.GetQeust(daily);
        UIManager.Instance.ClickAdsDoubleCoinBtn();
        // Without a cake shop the ad button does nothing, so the timer stays at 0.
        Assert.Equal(0, GameConfig.DoubleCoinsTime);
        GameMain.player.haveCakeShop = 1;
        UIManager.Instance.ClickAdsDoubleCoinBtn();
        Host.Command("click btn_ok");
        // DoubleCoinsTime starts from the doubleCoinsTime setting and, as the 2.05 s wait shows,
        // drops by one each second.
        Assert.Equal(GameConfig.doubleCoinsTime, GameConfig.DoubleCoinsTime);
        Assert.True(daily.questConditions[0].isFinished());
        EngineHost.Wait(2.05f);
        Assert.Equal(GameConfig.doubleCoinsTime - 2, GameConfig.DoubleCoinsTime);
    }

    [Fact]
    public void ShowHideBuildingsToggle()
    {
        StartGame();
        UIManager.Instance.Click_ShowHideBuildings();
        Assert.False(GameDataManager.GetTownHall().gameObject.activeSelf);
        UIManager.Instance.Click_ShowHideBuildings();
        Assert.True(GameDataManager.GetTownHall().gameObject.activeSelf);
    }

    [Fact]
    public void GiftButtonFollowsTheServedGiftListAndModesHideThroughCanvasGroups()
    {
        string served = LocalServer.giftListFile;
        LocalServer.giftListFile = NewFolder() + ".json";
        // An empty JSON array as the served gift list makes the novice gift button stay hidden.
        File.WriteAllText(LocalServer.giftListFile, "[]");
        StartGame();
        // Restored before the second boot, so that boot gets the default list and shows the
        // button.
        LocalServer.giftListFile = served;
        Assert.False(UIManager.Instance.NoviceGiftGo.activeSelf);
        StartGame();
        Assert.True(UIManager.Instance.NoviceGiftGo.activeSelf);
        UIManager.Instance.SetBattleNeedHideUI(false);
        // Hiding works through CanvasGroup alpha and interactable, not by deactivating objects.
        Assert.Equal(0, UIManager.Instance.BattleNeedHideUI[0].GetComponent<CanvasGroup>().alpha);
        UIManager.Instance.SetHideUIByEditorMode(true);
        Assert.False(UIManager.Instance.MapEditorNeedHideUI[3].GetComponent<CanvasGroup>().interactable);
        UIManager.Instance.ShowPreviewText("preview", 1);
        Assert.True(UIManager.Instance.text_Preview[1].gameObject.activeSelf);
        // Only the preview text at the given index is shown.
        Assert.False(UIManager.Instance.text_Preview[0].gameObject.activeSelf);
    }

    [Fact]
    public void FarmAndCakeShopTapsOpenTheirPanelsAndOnlyOneAtATime()
    {
        StartTown();
        Host.Command("click build_farm_1");
        Host.Command("click build_cakeshop_1");
        // The production panel from the first tap stays open, and the second tap does not open the
        // factory panel.
        Assert.Equal(StructureTemplateManager.GetBuildingData(501).GetName(), UIManager.Instance.GetUI("UI_build_production").GetComponent<UI_build_production>().text_name.text);
        Assert.Null(UIManager.Instance.GetUI("UI_build_factory"));
        UIManager.Instance.CloseUI("UI_build_production");
        // Waits for the close to free building clicks again.
        EngineHost.Wait(0.4f);
        Host.Command("click build_cakeshop_1");
        Assert.NotNull(UIManager.Instance.GetUI("UI_build_factory"));
    }

    [Fact]
    public void RemindersHideAfterASecondTipsListTheItemAndGrayIsUndone()
    {
        StartGame();
        UIManager ui = UIManager.Instance;
        // The C# literal holds a backslash and an n; the reminder turns that into a real line
        // break.
        ui.ShowCommonRemind("title", 1, "a\\nb", "content", Vector3.zero);
        ui.ShowRemind_Produce("farm", "", "content", Vector3.zero);
        Assert.Equal("a\nb", ui.RemindCommon.transform.GetChild(1).GetComponent<Text>().text);
        // An empty second argument hides the reminder's second child.
        Assert.False(ui.remind_factory_Buss.transform.GetChild(1).gameObject.activeSelf);
        EngineHost.Wait(1.05f);
        Assert.False(ui.RemindCommon.activeSelf);
        Assert.False(ui.remind_factory_Buss.activeSelf);
        ui.ShowGetItemTip(BuoyancyPromptManager.itemTipType.item, "1001", "wood", 5);
        Assert.Contains(ui.GetUI("ui_build_hint_common").GetComponentsInChildren<Text>(), t => t.text == "wood x5");
        Image image = ui.BtnAddCoins.image;
        Material normal = image.material;
        ui.SetImageGray(image);
        // Gray swaps in the shared gray material; Normal puts back the very material object that
        // was there before.
        Assert.Same(ui.GrayMaterail, image.material);
        ui.SetImageNormal(image);
        Assert.Same(normal, image.material);
    }

    [Fact]
    public void ClosingTheGuideSavesIsGuided()
    {
        StartGame();
        UIManager.Instance.OpenUI(UI_Guide.UINAME);
        // Closing asks for confirmation, and the confirming click saves isGuided into the player's
        // JSON file.
        UIManager.Instance.ClickCloseGuide(null);
        Host.Command("click btn_ok");
        Assert.Equal(1, GameMain.player.isGuided);
        Assert.Contains("\"isGuided\":1", File.ReadAllText(GlobalSetting.PATH_LOCAL_WRITE + GameDataManager.playerFileName));
    }

    // quests
    [Fact]
    public void MainQuestProgressesClaimsAndMovesOn()
    {
        StartGame();
        QuestionInstance quest = GameMain.player.mainQuestInstance;
        Assert.Equal(1, quest.questId);
        int diamonds = GameMain.player.diamond;
        QuestionManager.Instance.AddCreateStructure((int)GameConfig.SMALLTYPES.Farm);
        Assert.True(quest.questConditions[0].isFinished());
        // Each condition of main quest 1 is claimed by its own index; the first pays 10 of item
        // 1001.
        task_main_button.Instance.Click_GetReward(0);
        Assert.Equal(10, GameMain.player.bag.GetItemCountByTemplateId(1001));
        QuestionManager.Instance.AddPutRoad(3);
        task_main_button.Instance.Click_GetReward(1);
        QuestionManager.Instance.AddMoveStructureNearRoad((int)GameConfig.SMALLTYPES.Farm);
        task_main_button.Instance.Click_GetReward(2);
        // The move to quest 2 and the save both happen within the 3 s wait.
        EngineHost.Wait(3);
        Assert.Equal(2, GameMain.player.mainQuestInstance.questId);
        Assert.True(File.Exists(GlobalSetting.PATH_LOCAL_WRITE + GameDataManager.playerFileName));
    }

    [Fact]
    public void RepeatableGrowthQuestResetsAndDailyQuestStays()
    {
        StartGame();
        QuestionInstance tavern = new QuestionInstance(101);
        QuestionInstance daily = new QuestionInstance(201);
        GameMain.player.AddQuestion(tavern);
        GameMain.player.AddQuestion(daily);
        QuestionManager.Instance.GetQeust(tavern);
        QuestionManager.Instance.GetQeust(daily);
        QuestionManager.Instance.AddTavernRefresh(3);
        QuestionManager.Instance.AddCheckin();
        // Both quests reach isFinish 2 once their events fire.
        Assert.Equal(2, tavern.isFinish);
        Assert.Equal(2, daily.isFinish);
        int gold = GameMain.player.goldCoin;
        QuestionManager.Instance.GetReward(new QuestEventArgs { questID = 101 });
        Assert.Equal(gold + 200, GameMain.player.goldCoin);
        // Claiming the repeatable quest pays 200 gold and sets it back to isFinish 1 with a zero
        // count, while the daily quest stays in the player's list after its claim.
        Assert.Equal(1, tavern.isFinish);
        Assert.Equal(0, tavern.questConditions[0].nowAmount);
        QuestionManager.Instance.GetReward(new QuestEventArgs { questID = 201 });
        Assert.Contains(daily, GameMain.player.questions);
    }

    [Fact]
    public void ItemAndWeaponEventsCountForTheirOwnConditions()
    {
        StartGame();
        QuestCondition item = Counting(GameConfig.SMALLTYPES.GotItem, 1001);
        QuestionManager.Instance.AddEventGatherGameItem(1001, 1);
        QuestionManager.Instance.AddEventRandomGameItem(1001, 1);
        QuestionManager.Instance.AddEventMapcopyGameItem(1001, 1);
        // Gathering, random drops and map copies each count once, so three events make 3.
        Assert.Equal(3, item.nowAmount);
        QuestCondition star = Counting(GameConfig.SMALLTYPES.HasHeroCount_Star, 3), weapon = Counting(GameConfig.SMALLTYPES.HasWeapon_Quality, 3);
        QuestionManager.Instance.AddHaveWeapon_Quality(3);
        // The weapon-quality event counts only for its own type, not for the star-count condition
        // with the same parameter.
        Assert.Equal((0, 1), (star.nowAmount, weapon.nowAmount));
    }

    [Fact]
    public void UnregisteredQuestPaysNothing()
    {
        StartGame();
        int gold = GameMain.player.goldCoin;
        // Quest 102 was never added to the player, so claiming it pays nothing.
        QuestionManager.Instance.GetReward(new QuestEventArgs { questID = 102 });
        Assert.Equal(gold, GameMain.player.goldCoin);
    }
}
