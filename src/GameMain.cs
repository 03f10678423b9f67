using System;
using LitJson;
using UnityEngine;

/// <summary>
/// The main scene's game: loads the player and the map (a new player starts with the map init
/// data), puts the buildings on the map, registers the held quests and plays rewarded ads.
/// </summary>
public class GameMain : MonoBehaviour
{
    public static GameMain Instance;
    public static PlayerData player;

    public bool isResetAccount;
    /// <summary>
    /// Gold collected from the buildings and not yet counted.
    /// </summary>
    public int goldCount;

    void Awake()
    {
        Instance = this;
        string saved = LocalDataManager.ReadFile(GameDataManager.playerFileName);
        player = saved == "" ? new PlayerData() : JsonMapper.ToObject<PlayerData>(saved);
        string map = LocalDataManager.ReadFile(GameDataManager.gameDataFileName);
        GameDataManager.gameData = map == "" ? ResourcesManager.mapInitData : JsonMapper.ToObject<GameData>(map);
        foreach (StructureData data in GameDataManager.buildings)
            SpawnBuilding(data);
    }

    void Start()
    {
        QuestionManager.Instance.getEvent += GetQuest;
        QuestionManager.Instance.rewardEvent += (sender, e) => player.AddBag(e.id, e.amount, true, false);
        UIManager.Instance.OpenUI(task_main_button.UINAME);
        QuestionInstance savedMain = player.mainQuestInstance;
        player.CheckMainQuestion();
        if (savedMain != null)
            task_main_button.Instance.Init(savedMain);
        QuestionManager.Instance.GetQeust(player.mainQuestInstance);
        foreach (QuestionInstance quest in player.questions)
            QuestionManager.Instance.GetQeust(quest);
        EventCenter.Broadcast(EventCenter.EventType.RewardAdsLoaded, 0);
    }

    /// <summary>
    /// The VIP task (quest 2000) shows on its own button.
    /// </summary>
    void GetQuest(object sender, QuestEventArgs e)
    {
        if (e.questID != 2000)
            return;
        UIManager.Instance.OpenUI(task_vip_button.UINAME);
        task_vip_button.Instance.Init(QuestionManager.Instance.dictionary[e.questID]);
    }

    void SpawnBuilding(StructureData data)
    {
        BuildingTemplate template = data.GetBuildingTemplate();
        GameObject go = new GameObject(template.icon);
        go.transform.SetParent(MapBuildingManager.Instance.mapParent.transform);
        Structure structure = template.smallType == (int)GameConfig.SMALLTYPES.TownHall ? go.AddComponent<Shizhengting>() : go.AddComponent<Structure>();
        structure.Init(data);
        MapBuildingManager.Instance.SetBuildingGridFlag(structure.GetGridsMapPosition(), 1);
    }

    /// <summary>
    /// A video watched to the end pays its reward: 777 the double-coin time, 1100 a wheel spin.
    /// Then the ad closes and the next one is ready.
    /// </summary>
    public void ShowAds(Action callback, int adsId)
    {
        AdService.Show(watched =>
        {
            if (watched)
            {
                callback?.Invoke();
                if (adsId == 777)
                    GameConfig.DoubleCoinsTime = GameConfig.doubleCoinsTime;
                else if (adsId == 1100)
                    UI_Luckyturntable.Instance.StartPlay();
                QuestionManager.Instance.AddWatchAdsCount(adsId);
            }
            EventCenter.Broadcast(EventCenter.EventType.RewardedAdClosed, adsId);
            EventCenter.Broadcast(EventCenter.EventType.RewardAdsLoaded, adsId);
        });
    }
}
