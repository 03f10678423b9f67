/*
 * Holds game-wide constants and settings: building and quest small-type codes, resource paths,
 * rich-text color formats per quality, guide and ad switches, and the music, sound and double-coin
 * values kept in PlayerPrefs.
 */
using UnityEngine;

public static class GameConfig
{
    public enum SMALLTYPES
    {
        /// <summary>
        /// Unnumbered members take the previous value plus one. For example, Depot = 4 makes Farm
        /// 5, Food 6 and Museum 8, and BankGetCount = 80 makes BreakItemCount 81. GameDataManager
        /// compares these as ints with a template's smallType.
        /// </summary>
        None, HeroHouse, Depot = 4, Farm, Food, CakeShop, Museum, Tiejiangpu, TechnologyCenter, TownHall = 13, Barrack, Bank, Tavern,
        GotStructure = 14, CenterLevel = 19, StartOnhook = 20, HasHeroCount_Quality = 24, HasHeroCount_Star = 25, Create = 26,
        MapcopyFightSucc = 27, OnhookCount = 28, GotItem = 29, WearEquip = 30, DrillSoldier = 37, DrillSoldierCount = 38,
        WatchAdsCount = 39, Upgrade = 40, ProspertyCount = 43, WaterValueCount = 44, SteamValueCount = 45, UnlockProduct = 46,
        GotAreaExtended = 48, MakeEquip = 52, MoveStructureNearRoad = 54, GotItem_Gather = 55, GotItem_Random = 56,
        GotItem_Mapcopy = 57, PutRoad = 70, CheckIn = 72, VisitFriends = 73, ChouJiang = 74, TavernRefresh = 75,
        BankGetCount = 80, BreakItemCount, BusinessStructureCount, CreateRoad, DelHero, DestroyStructure, ExtendArea, GiftBuyCount,
        GotEquip_Cross, GotEquip_Ring, GotEquip_Shoe, GotEquip_Weapon, GotGoldCoinFromBank, GotHero, GotStructureSpeedup,
        HeroBreach, HeroEnterBusi, HeroEnterFactory, HeroUpgrateLevel, MysticBuyCount, OnhookUseStrength, ProduceItemCount,
        ProduceSpeedup, RecoverSpeedupStrength, RecoverStrength, TechAdded, UsedItem, UserLogin, AdsOnhookDoubleReward,
        AdsRefreshTavern, AdsStructureSpeedup, HasWeapon_Quality
    }

    public static string[] loadingTipStr;
    public static string tipsfile = "loadingtips";
    public static string ResoucePath = "Prefabs/";
    public static string UIPath = "UI/";
    public static string CharactrePath = "Character/";
    public static string TempCoinSaveCount = "TempCoinSaveCount";
    public static string RedColorStr = "<color=#ff0000>{0}</color>";
    /// <summary>
    /// Format strings indexed by quality 0 to 5; for example, string.Format(QualityColor[1], name)
    /// wraps name in that quality's color tag.
    /// </summary>
    public static string[] QualityColor = { "<color=#ffffff>{0}</color>", "<color=#3cff00>{0}</color>", "<color=#00a8ff>{0}</color>",
        "<color=#d200ff>{0}</color>", "<color=#ff9c00>{0}</color>", "<color=#ff0000>{0}</color>" };
    /// <summary>
    /// Plain hex colors by the same quality index; BuoyancyPromptManager parses them to color its
    /// tip text.
    /// </summary>
    public static string[] QualityOutlineColor = { "#333333", "#1a5a00", "#003d7a", "#4c0066", "#7a3d00", "#7a0000" };
    public static int GUIDE_WAITEVETN_WaitTaskAnimatioFinished = 1;
    public static bool OpenGuide = true;
    public static bool ShowAds = true;
    public static bool SHOWVIPMODE;
    /// <summary>
    /// GameMain.ShowAds copies this value into DoubleCoinsTime after ad 777 is watched to the end.
    /// DoubleCoinsTime itself starts from PlayerPrefs in LoadConfig.
    /// </summary>
    public static int doubleCoinsTime = 1800;
    public static int DoubleCoinsTime;

    public static bool IsMusicOn
    {
        // A missing key reads as 1, so music counts as on unless 0 was stored.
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
        // Reads 0 when nothing has been saved.
        DoubleCoinsTime = PlayerPrefs.GetInt("DoubleCoinsTime", 0);
    }
}
