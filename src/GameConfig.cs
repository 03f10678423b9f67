using UnityEngine;

public static class GameConfig
{
    public enum SMALLTYPES
    {
        None, HeroHouse, Depot = 4, Farm, Food, CakeShop, Museum, Tiejiangpu, TechnologyCenter, TownHall = 13, Barrack, Bank, Tavern,
        BankGetCount = 21, BreakItemCount, BusinessStructureCount, CenterLevel, CheckIn, ChouJiang, Create, CreateRoad,
        DelHero, DestroyStructure, DrillSoldier, DrillSoldierCount, ExtendArea, GiftBuyCount, GotAreaExtended, GotEquip_Cross,
        GotEquip_Ring, GotEquip_Shoe, GotEquip_Weapon, GotGoldCoinFromBank, GotHero, GotItem, GotItem_Gather, GotItem_Mapcopy,
        GotItem_Random, GotStructure, GotStructureSpeedup, HasHeroCount_Quality, HasHeroCount_Star, HeroBreach, HeroEnterBusi,
        HeroEnterFactory, HeroUpgrateLevel, MakeEquip, MapcopyFightSucc, MoveStructureNearRoad, MysticBuyCount, OnhookCount,
        OnhookUseStrength, ProduceItemCount, ProduceSpeedup, ProspertyCount, PutRoad, RecoverSpeedupStrength, RecoverStrength,
        StartOnhook, SteamValueCount, TavernRefresh, TechAdded, UnlockProduct, Upgrade, UsedItem, UserLogin, VisitFriends,
        WatchAdsCount, WaterValueCount, WearEquip, AdsOnhookDoubleReward, AdsRefreshTavern, AdsStructureSpeedup
    }

    public static string[] loadingTipStr;
    public static string tipsfile = "loadingtips";
    public static string ResoucePath = "Prefabs/";
    public static string UIPath = "UI/";
    public static string CharactrePath = "Character/";
    public static string TempCoinSaveCount = "TempCoinSaveCount";
    public static string RedColorStr = "<color=#ff0000>{0}</color>";
    public static string[] QualityColor = { "<color=#ffffff>{0}</color>", "<color=#3cff00>{0}</color>", "<color=#00a8ff>{0}</color>",
        "<color=#d200ff>{0}</color>", "<color=#ff9c00>{0}</color>", "<color=#ff0000>{0}</color>" };
    public static string[] QualityOutlineColor = { "#333333", "#1a5a00", "#003d7a", "#4c0066", "#7a3d00", "#7a0000" };
    public static int GUIDE_WAITEVETN_WaitTaskAnimatioFinished = 1;
    public static bool OpenGuide = true;
    public static bool ShowAds = true;
    public static bool SHOWVIPMODE;
    public static int doubleCoinsTime = 1800;
    public static int DoubleCoinsTime;

    public static bool IsMusicOn
    {
        get { return PlayerPrefs.GetInt("music", 1) == 1; }
        set { PlayerPrefs.SetInt("music", value ? 1 : 0); }
    }
    public static bool IsSoundOn
    {
        get { return PlayerPrefs.GetInt("sound", 1) == 1; }
        set { PlayerPrefs.SetInt("sound", value ? 1 : 0); }
    }

    public static void LoadConfig()
    {
        DoubleCoinsTime = PlayerPrefs.GetInt("DoubleCoinsTime", 0);
    }
}
