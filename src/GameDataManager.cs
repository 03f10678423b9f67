using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

/// <summary>
/// The map as saved: its buildings.
/// </summary>
public class GameData
{
    public List<StructureData> buildings = new List<StructureData>();
}

/// <summary>
/// The buildings on the map and what they add up to, the saves of player and map, the friend's
/// town hall of a visit, the server's gift list and the saved guide place.
/// </summary>
public static class GameDataManager
{
    public static string playerFileName = "playerdata.json";
    public static string gameDataFileName = "gamedata.json";

    public static GameData gameData = new GameData();
    public static List<StructureData> buildings { get { return gameData.buildings; } }
    public static List<GiftSaveStruct> giftList = new List<GiftSaveStruct>();
    public static Shizhengting friendTownHall;
    public static Youlun _youlun;
    public static GuideProgress guideProgress;

    public static int ProsperityValue { get { return buildings.Sum(b => b.GetBuildingTemplate().addProsperity); } }
    public static int WaterValue { get { return buildings.Sum(b => b.GetBuildingTemplate().addWater); } }
    public static int SteamValue { get { return buildings.Sum(b => b.GetBuildingTemplate().addSteam); } }

    static Structure FindStructure(GameConfig.SMALLTYPES type)
    {
        return buildings.Find(b => b.GetBuildingTemplate().smallType == (int)type)?.GetStructure();
    }

    public static Structure GetTownHall()
    {
        return FindStructure(GameConfig.SMALLTYPES.TownHall);
    }

    public static bool HaveTownHall(int level)
    {
        Structure townHall = GetTownHall();
        return townHall != null && townHall.structureData.GetBuildingTemplate().Level >= level;
    }

    public static bool HaveCakeShop()
    {
        return FindStructure(GameConfig.SMALLTYPES.CakeShop) != null;
    }

    /// <summary>
    /// The barracks.
    /// </summary>
    public static Structure GetJunying()
    {
        return FindStructure(GameConfig.SMALLTYPES.Barrack);
    }

    /// <summary>
    /// The soldiers the buildings house together.
    /// </summary>
    public static int GetSoldiersLimitCount_House()
    {
        return buildings.Sum(b => b.GetBuildingTemplate().addSoldier);
    }

    /// <summary>
    /// This map has no roads, so no building stands beside one.
    /// </summary>
    public static bool IsStructureNearRoad(int smallType)
    {
        return false;
    }

    public static void SetAllBuildingsObjEnabled(bool enabled)
    {
        foreach (StructureData b in buildings)
            b.GetStructure()?.gameObject.SetActive(enabled);
    }

    public static void DestroyBuilding(Structure structure)
    {
        buildings.Remove(structure.structureData);
        Object.Destroy(structure.gameObject);
        QuestionManager.Instance.AddDestroyStructure(structure.structureData.GetBuildingTemplate().smallType);
        SavePlayerData();
    }

    /// <summary>
    /// Saves the player and the map in the local write folder.
    /// </summary>
    public static void SavePlayerData()
    {
        FileTools.CreateFile(GlobalSetting.PATH_LOCAL_WRITE + playerFileName, JsonMapper.ToJson(GameMain.player));
        SaveGameData_Net();
    }

    public static void SaveGameData_Net()
    {
        FileTools.CreateFile(GlobalSetting.PATH_LOCAL_WRITE + gameDataFileName, JsonMapper.ToJson(gameData));
    }

    public static void RequestGiftList()
    {
        NetworkManager.Get(GlobalSetting.Url_GiftList, w => giftList = JsonMapper.ToObject<List<GiftSaveStruct>>(w.downloadHandler.text));
    }

    public static void LoadGuideData()
    {
        string saved = PlayerPrefs.GetString("guidesaveflag", "");
        guideProgress = saved == "" ? new GuideProgress() : JsonMapper.ToObject<GuideProgress>(saved);
    }
}
