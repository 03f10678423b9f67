/*
 * Drives single panels of a freshly booted game through the test host and checks the bag,
 * currencies, quest counts and what LocalServer records. It covers the wheel, VIP, friend gift
 * bag, hero house, PVE entry, settings, redeem code and drawing panels. The helpers read the
 * reminder text, fetch a panel component, find the first building of a small type and sum the bag.
 * Like GameTests, it relies on static settings, and the test that swaps LocalServer.wheelSlots
 * restores it at the end.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests
{
    static void StartGame() { Host.Boot(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "gametest_" + System.Guid.NewGuid().ToString("N"))); Assert.True(Host.WaitForMain()); }
    /// <summary>
    /// Reads go_Remind, which is a different reminder object from the textRemindAuto one used in
    /// GameTests.
    /// </summary>
    static string Remind() { return UIManager.Instance.go_Remind.GetComponentInChildren<Text>().text; }
    static T Panel<T>(string name) { return UIManager.Instance.GetUI(name).GetComponent<T>(); }
    /// <summary>
    /// Find returns the first match, or null when no building of that type exists.
    /// </summary>
    static StructureData Building(GameConfig.SMALLTYPES type) { return GameDataManager.buildings.Find(b => b.GetBuildingTemplate().smallType == (int)type); }
    /// <summary>
    /// Counts items across all grids, whatever the item.
    /// </summary>
    static int BagTotal() { return GameMain.player.bag.grids.Sum(g => g.count); }

    // wheel, VIP and friend gift bag
    [Fact]
    public void EveryWheelSlotAddsItsItemAndCountsForTheDailySpinQuest()
    {
        StartGame();
        GameDataManager.GetTownHall().structureData.templateId = 1303;
        QuestionInstance daily = new QuestionInstance(203);
        GameMain.player.AddQuestion(daily);
        QuestionManager.Instance.GetQeust(daily);
        Host.Command("click btnWheel");
        // wheelSlots is a colon-separated list of item and amount pairs. For example,
        // "1025:2:1001:5" gives two slots, and the second adds 5 of item 1001.
        int[] slots = LocalServer.wheelSlots.Split(':').Select(int.Parse).ToArray();
        IEnumerable<int> slotIndexes = Enumerable.Range(0, slots.Length / 2);
        HashSet<int> won = new HashSet<int>();
        // Spins until every slot has been won at least once, so the number of spins depends on the
        // server's picks.
        for (int spin = 1; won.Count < slots.Length / 2; spin++)
        {
            int[] before = slotIndexes.Select(i => GameMain.player.bag.GetItemCountByTemplateId(slots[2 * i])).ToArray();
            // Resets the daily quest so each spin's completion is checked on its own.
            daily.ResetQuestion();
            Host.Command("click btnVideo");
            EngineHost.Wait(16);
            // Single throws unless exactly one slot's item rose by exactly that slot's amount, so
            // each spin must be matched to one slot.
            int slot = slotIndexes.Single(i => GameMain.player.bag.GetItemCountByTemplateId(slots[2 * i]) == before[i] + slots[2 * i + 1]);
            won.Add(slot);
            Assert.True(daily.questConditions[0].isFinished());
            // The server's count for this device starts at 30 and drops by one per spin, giving 29
            // after the first.
            Assert.Equal(30 - spin, LocalServer.wheelCounts[NetworkManager.uuid]);
        }
        Host.Command("click btnClose");
        Assert.Null(UIManager.Instance.GetUI(UI_Luckyturntable.UINAME));
    }

    [Fact]
    public void VipPurchaseIsDeclinedSoThePlayerStaysNonVip()
    {
        StartGame();
        Host.Command("click btnVip");
        UI_vip vip = Panel<UI_vip>(UI_vip.UINAME);
        Assert.Equal(TextConstant.vip_title, vip.txtTitle.text);
        Host.Command("click btnBuy");
        // The purchase is declined, so VIP mode stays off.
        Assert.False(GameConfig.SHOWVIPMODE);
        vip.Close();
        Assert.Null(UIManager.Instance.GetUI(UI_vip.UINAME));
    }

    [Fact]
    public void VipTaskShowsAfterQuest26AndPaysItsChildReward()
    {
        StartGame();
        // Advancing past quest 26 is what shows the VIP task.
        QuestionManager.Instance.CheckNextQuest(26);
        task_vip_button vipTask = task_vip_button.Instance;
        Assert.NotNull(UIManager.Instance.GetUI(task_vip_button.UINAME));
        int diamonds = GameMain.player.diamond;
        QuestionManager.Instance.AddCheckin();
        vipTask.Click_GetReward(0);
        Assert.Equal(diamonds + 10, GameMain.player.diamond);
        vipTask.Click_GetReward(2);
        // Claiming index 2 leaves the diamonds unchanged.
        Assert.Equal(diamonds + 10, GameMain.player.diamond);
    }

    [Fact]
    public void FriendGiftBagFillsTheBagOnceAndRefusesWhenFull()
    {
        StartGame();
        // A friend's town hall is made from the prefab in Resources so its gift bag can be used.
        GameDataManager.friendTownHall = Object.Instantiate(Resources.Load<Shizhengting>("Shizhengting"));
        build_Friends_giftbag bag = GameDataManager.friendTownHall._FriendGiftbag;
        GameMain.player.friendVisitState = 1;
        // Puts a different item id into each grid, so every grid is taken.
        for (int i = 0; i < GameMain.player.bag.maxGridCount; i++) GameMain.player.bag.AddItem(5000 + i, 1);
        bag.GetReward();
        Assert.Equal(TextConstant.BagIsFull, Remind());
        // A full bag refuses the gift and keeps the visit state at 1.
        Assert.Equal(1, GameMain.player.friendVisitState);
        GameMain.player.bag.InitBagGrids();
        bag.GetReward();
        Assert.Equal(5, GameMain.player.bag.GetItemCountByTemplateId(1001));
        Assert.Equal(2, GameMain.player.friendVisitState);
        bag.GetReward();
        // After one successful claim the state is 2, and a further claim adds nothing.
        Assert.Equal(5, GameMain.player.bag.GetItemCountByTemplateId(1001));
    }

    // hero house, PVE, settings and drawings
    [Fact]
    public void HeroHouseOpensAndIsDestroyedAfterConfirm()
    {
        StartGame();
        StructureData house = Building(GameConfig.SMALLTYPES.HeroHouse);
        QuestCondition destroyed = GameTests.Counting(GameConfig.SMALLTYPES.DestroyStructure, (int)GameConfig.SMALLTYPES.HeroHouse);
        GameMain.player.heros.Add(new HeroData { insId = 7, roleModelId = "hero_7" });
        house.EnterHeroInsId = 7;
        UIManager.Instance.OpenHeroHouseInfo(UI_build_herohouse.UINAME, house);
        // Opened twice, and the panel still holds a single hero model.
        UIManager.Instance.OpenHeroHouseInfo(UI_build_herohouse.UINAME, house);
        EngineHost.Step();
        UI_build_herohouse panel = Panel<UI_build_herohouse>(UI_build_herohouse.UINAME);
        Assert.Equal(1, panel.heroPos.childCount);
        panel.Click_ExpelHero();
        EngineHost.Step();
        Host.Command("click btnConfirm");
        panel.Click_Destroy();
        Host.Command("click btn_ok");
        EngineHost.Wait(0.1f);
        Assert.DoesNotContain(house, GameDataManager.buildings);
        // The DestroyStructure condition for hero houses counts the removal once.
        Assert.Equal(1, destroyed.nowAmount);
        Assert.Null(UIManager.Instance.GetUI(UI_build_herohouse.UINAME));
    }

    [Fact]
    public void HeroHouseUpgradeNeedsItsCostThenLevelsUp()
    {
        StartGame();
        StructureData house = Building(GameConfig.SMALLTYPES.HeroHouse);
        UIManager.Instance.OpenUI(UI_build_hh_update.UINAME);
        UI_build_hh_update update = Panel<UI_build_hh_update>(UI_build_hh_update.UINAME);
        update.Init(house);
        update.Click_OK();
        // Without the town hall level and the materials, the upgrade does not start.
        Assert.Equal(0, house.State_Animation);
        GameDataManager.GetTownHall().structureData.templateId = 1302;
        GameMain.player.goldCoin = 600;
        GameMain.player.bag.AddItem(1001, 10);
        GameMain.player.bag.AddItem(1002, 5);
        update.Click_OK();
        Assert.Equal(3, house.State_Animation);
        // The upgrade takes 500 of the 600 gold; the new template appears after the 10.1 s wait.
        Assert.Equal(100, GameMain.player.goldCoin);
        EngineHost.Wait(10.1f);
        Assert.Equal(102, house.templateId);
    }

    [Fact]
    public void PveEnterNeedsTheBarracks()
    {
        StartGame();
        UIManager.Instance.OpenUI(UI_pve_tuitu_monster.UINAME);
        UI_pve_tuitu_monster monster = Panel<UI_pve_tuitu_monster>(UI_pve_tuitu_monster.UINAME);
        monster.Init(MapcopyLevelTemplateManager.GetMapcopyLevelTemplate(1));
        monster.ClickEnter();
        Assert.NotNull(UIManager.Instance.GetUI(UI_pve_tuitu_hero.UINAME));
        // Removing the barracks from the list is enough for the entry check to fail.
        GameDataManager.buildings.Remove(Building(GameConfig.SMALLTYPES.Barrack));
        UIManager.Instance.CloseUI(UI_pve_tuitu_hero.UINAME);
        monster.ClickEnter();
        Assert.Equal(TextConstant.ArmyNeedBarracks, Remind());
        Assert.Null(UIManager.Instance.GetUI(UI_pve_tuitu_hero.UINAME));
    }

    [Fact]
    public void RedeemCodeGoesToTheServerAndShowsItsAnswer()
    {
        StartGame();
        Host.Command("call UIManager OpenUI UI_set");
        Host.Command("click ConversionCode/Child3");
        Host.Command("click btnGetReward");
        // An empty code gives the first warning, and a submitted code gives the second and hides
        // the code panel.
        Assert.Equal(TextConstant.gamecodewarnninghint0, Remind());
        Host.Command("type input_gamecode GIFT2024");
        Host.Command("click btnGetReward");
        Assert.Equal(TextConstant.gamecodewarnninghint1, Remind());
        Assert.False(Panel<UI_set>(UI_set.UINAME).panel_Code.activeSelf);
        Host.Command("click ConversionCode/Child3");
        Host.Command("click btnGetReward");
        // Submitting again from the reopened panel gives the third warning.
        Assert.Equal(TextConstant.gamecodewarnninghint2, Remind());
    }

    [Fact]
    public void SettingsSwitchSoundAndLanguageShowHelpResetTheAccountAndClose()
    {
        StartGame();
        GameMain.player.goldCoin = 700;
        GameMain.player.diamond = 9;
        GameMain.player.bag.AddItem(1001, 3);
        Host.Command("call UIManager OpenUI UI_set");
        Host.Command("click Music");
        Host.Command("click Sound");
        Host.Command("click btn_Close");
        // The closed panel's toggles are read again after reopening, so the switch-off has been
        // kept.
        EngineHost.Wait(1);
        Host.Command("call UIManager OpenUI UI_set");
        UI_set set = Panel<UI_set>(UI_set.UINAME);
        Assert.False(GameConfig.IsMusicOn || GameConfig.IsSoundOn);
        // The show command lists the scene's controls with their state.
        string shown = Host.Command("show");
        Assert.Contains("Music [Toggle off]", shown);
        Assert.Contains("Sound [Toggle off]", shown);
        Host.Command("click ChooseLanguage/Child3");
        Host.Command("click lanItem(Clone)/Child2#2");
        // The "#2" picks the second match among the cloned language items.
        Assert.Equal("Switched to English, restarting the game will take effect.", UIManager.Instance.textRemindAuto.GetComponentInChildren<Text>().text);
        Host.Command("click GamesHelp/Child3");
        Host.Command("click 1/Child1");
        Host.Command("click 2/Child1");
        Assert.Equal(UI_set.gameHelpConfig.GetConfig(2).GetContents(), set.gameHelpTextContentsList.text);
        Host.Command("click PayTips/Child3");
        Assert.NotEmpty(GameDataManager.buildings);
        Host.Command("click btn_ok");
        // Resetting the account keeps gold and diamonds but empties the bag and the buildings, and
        // the empty building list is saved to gamedata.json.
        Assert.Equal((700, 9, 0), (GameMain.player.goldCoin, GameMain.player.diamond, BagTotal()));
        Assert.Empty(GameDataManager.buildings);
        Assert.Contains("\"buildings\":[]", System.IO.File.ReadAllText(GlobalSetting.PATH_LOCAL_WRITE + "gamedata.json"));
        Assert.Equal(TextConstant.resetaccountsucchint, Panel<UI_hint_common>(UI_hint_common.UINAME).text_content.text);
        UIManager.Instance.SetCanvaseGroupEnabled(UI_MainMenu_Bottom.Instance.gameObject, false);
        Host.Command("click btn_Close");
        // The first close shuts the language panel; the second shuts the settings panel.
        Assert.False(set.languagePanel.activeSelf);
        Host.Command("click btn_Close");
        Assert.Null(UIManager.Instance.GetUI(UI_set.UINAME));
        // Closing the settings panel brings the bottom menu's alpha back to 1.
        Assert.Equal(1, UI_MainMenu_Bottom.Instance.GetComponent<CanvasGroup>().alpha);
        Host.Boot(Application.persistentDataPath);
        EngineHost.Wait(1);
        Host.Command("click btnRetry");
        Assert.True(Host.WaitForMain());
        // The music setting is still off after a reboot.
        Assert.False(GameConfig.IsMusicOn);
    }

    [Fact]
    public void DrawingMaterialHintShowsWhileHeldAndSellOrCloseClosesThePanel()
    {
        StartGame();
        Host.Command("call UIManager OpenUI UI_use_drawing");
        UI_use_drawing drawing = Panel<UI_use_drawing>(UI_use_drawing.UINAME);
        Host.Command("call UI_use_drawing(Clone) OnPointerDown UI_use_drawing(Clone)/Content/1");
        // The hint shows only while the pointer is held on a material.
        Assert.True(drawing.GoHint.activeSelf);
        Host.Command("call UI_use_drawing(Clone) OnPointerUp UI_use_drawing(Clone)/Content/1");
        Assert.False(drawing.GoHint.activeSelf);
        Host.Command("click BtnSell");
        Assert.Null(UIManager.Instance.GetUI(UI_use_drawing.UINAME));
        Host.Command("call UIManager OpenUI UI_use_drawing");
        Host.Command("click BtnClose");
        Assert.Null(UIManager.Instance.GetUI(UI_use_drawing.UINAME));
    }

    [Fact]
    public void WheelSlotHintShowsTheItemWhileHeld()
    {
        StartGame();
        GameDataManager.GetTownHall().structureData.templateId = 1303;
        string slots = LocalServer.wheelSlots;
        // Set before the wheel opens, so the panel builds its slots from these two pairs.
        LocalServer.wheelSlots = "1025:2:1001:5";
        Host.Command("click btnWheel");
        Host.Command("call UI_Luckyturntable(Clone) OnPointerDown 1025");
        // Holding slot 1025 shows a reminder with that item's name.
        Assert.Contains(ItemTemplateManager.GetGameItemTemplate(1025).name, UIManager.Instance.RemindCommon.GetComponentInChildren<Text>().text);
        Host.Command("call UI_Luckyturntable(Clone) OnPointerUp 1025");
        Assert.False(UIManager.Instance.RemindCommon.activeSelf);
        int items = BagTotal();
        Host.Command("click btnVideo");
        EngineHost.Wait(16);
        // A spin adds items to the bag.
        Assert.True(BagTotal() > items);
        Host.Command("click btnClose");
        Assert.Null(UIManager.Instance.GetUI(UI_Luckyturntable.UINAME));
        LocalServer.wheelSlots = slots;
    }
}
