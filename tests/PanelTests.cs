using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests
{
    static void StartGame() { Host.Boot(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "gametest_" + System.Guid.NewGuid().ToString("N"))); Assert.True(Host.WaitForMain()); }
    static string Remind() { return UIManager.Instance.go_Remind.GetComponentInChildren<Text>().text; }
    static T Panel<T>(string name) { return UIManager.Instance.GetUI(name).GetComponent<T>(); }
    static StructureData Building(GameConfig.SMALLTYPES type) { return GameDataManager.buildings.Find(b => b.GetBuildingTemplate().smallType == (int)type); }
    static int BagTotal() { return GameMain.player.bag.grids.Sum(g => g.count); }

    // issues 7, 16
    [Fact]
    public void EveryWheelSlotAddsItsItemAndCountsForTheDailySpinQuest()
    {
        StartGame();
        GameDataManager.GetTownHall().structureData.templateId = 1303;
        QuestionInstance daily = new QuestionInstance(203);
        GameMain.player.AddQuestion(daily);
        QuestionManager.Instance.GetQeust(daily);
        Host.Command("click btnWheel");
        int[] slots = LocalServer.wheelSlots.Split(':').Select(int.Parse).ToArray();
        IEnumerable<int> slotIndexes = Enumerable.Range(0, slots.Length / 2);
        HashSet<int> won = new HashSet<int>();
        for (int spin = 1; won.Count < slots.Length / 2; spin++)
        {
            int[] before = slotIndexes.Select(i => GameMain.player.bag.GetItemCountByTemplateId(slots[2 * i])).ToArray();
            daily.ResetQuestion();
            Host.Command("click btnVideo");
            EngineHost.Wait(16);
            int slot = slotIndexes.Single(i => GameMain.player.bag.GetItemCountByTemplateId(slots[2 * i]) == before[i] + slots[2 * i + 1]);
            won.Add(slot);
            Assert.True(daily.questConditions[0].isFinished());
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
        Assert.False(GameConfig.SHOWVIPMODE);
        vip.Close();
        Assert.Null(UIManager.Instance.GetUI(UI_vip.UINAME));
    }

    [Fact]
    public void VipTaskShowsAfterQuest26AndPaysItsChildReward()
    {
        StartGame();
        QuestionManager.Instance.CheckNextQuest(26);
        task_vip_button vipTask = task_vip_button.Instance;
        Assert.NotNull(UIManager.Instance.GetUI(task_vip_button.UINAME));
        int diamonds = GameMain.player.diamond;
        QuestionManager.Instance.AddCheckin();
        vipTask.Click_GetReward(0);
        Assert.Equal(diamonds + 10, GameMain.player.diamond);
        vipTask.Click_GetReward(2);
        Assert.Equal(diamonds + 10, GameMain.player.diamond);
    }

    [Fact]
    public void FriendGiftBagFillsTheBagOnceAndRefusesWhenFull()
    {
        StartGame();
        GameDataManager.friendTownHall = Object.Instantiate(Resources.Load<Shizhengting>("Shizhengting"));
        build_Friends_giftbag bag = GameDataManager.friendTownHall._FriendGiftbag;
        GameMain.player.friendVisitState = 1;
        for (int i = 0; i < GameMain.player.bag.maxGridCount; i++) GameMain.player.bag.AddItem(5000 + i, 1);
        bag.GetReward();
        Assert.Equal(TextConstant.BagIsFull, Remind());
        Assert.Equal(1, GameMain.player.friendVisitState);
        GameMain.player.bag.InitBagGrids();
        bag.GetReward();
        Assert.Equal(5, GameMain.player.bag.GetItemCountByTemplateId(1001));
        Assert.Equal(2, GameMain.player.friendVisitState);
        bag.GetReward();
        Assert.Equal(5, GameMain.player.bag.GetItemCountByTemplateId(1001));
    }

    // issue 8
    [Fact]
    public void HeroHouseOpensAndIsDestroyedAfterConfirm()
    {
        StartGame();
        StructureData house = Building(GameConfig.SMALLTYPES.HeroHouse);
        UIManager.Instance.OpenHeroHouseInfo(UI_build_herohouse.UINAME, house);
        EngineHost.Step();
        Panel<UI_build_herohouse>(UI_build_herohouse.UINAME).Click_Destroy();
        Host.Command("click btn_ok");
        EngineHost.Wait(0.1f);
        Assert.DoesNotContain(house, GameDataManager.buildings);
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
        Assert.Equal(0, house.State_Animation);
        GameDataManager.GetTownHall().structureData.templateId = 1302;
        GameMain.player.goldCoin = 600;
        GameMain.player.bag.AddItem(1001, 10);
        GameMain.player.bag.AddItem(1002, 5);
        update.Click_OK();
        Assert.Equal(3, house.State_Animation);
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
        UIManager.Instance.OpenUI(UI_set.UINAME);
        EngineHost.Step();
        UI_set set = Panel<UI_set>(UI_set.UINAME);
        set.input_gamecode.text = "";
        Host.Command("click btnGetReward");
        Assert.Equal(TextConstant.gamecodewarnninghint0, Remind());
        set.input_gamecode.text = "GIFT2024";
        Host.Command("click btnGetReward");
        Assert.Equal(TextConstant.gamecodewarnninghint1, Remind());
        Host.Command("click btnGetReward");
        Assert.Equal(TextConstant.gamecodewarnninghint2, Remind());
    }

    [Fact]
    public void SettingsTogglesSwitchMusicAndSound()
    {
        StartGame();
        UIManager.Instance.OpenUI(UI_set.UINAME);
        EngineHost.Step();
        foreach (Toggle toggle in UIManager.Instance.GetUI(UI_set.UINAME).GetComponentsInChildren<Toggle>())
            toggle.isOn = false;
        Assert.False(GameConfig.IsMusicOn);
        Assert.False(GameConfig.IsSoundOn);
    }

    [Fact]
    public void DrawingPanelClosesOnOk()
    {
        StartGame();
        UIManager.Instance.OpenUI(UI_use_drawing.UINAME);
        EngineHost.Step();
        Panel<UI_use_drawing>(UI_use_drawing.UINAME).ClickOK();
        Assert.Null(UIManager.Instance.GetUI(UI_use_drawing.UINAME));
    }
}
