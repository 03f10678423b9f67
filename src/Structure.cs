using System.Collections.Generic;
using UnityEngine;
using DragonBones;

/// <summary>
/// A building on the map, showing one StructureData. Runs the upgrade timer and, for hero houses,
/// the resident hero's rest recovery.
/// </summary>
public class Structure : MonoBehaviour
{
    public StructureData structureData;
    public UnityArmatureComponent buildingArmature;
    /// <summary>
    /// Seconds an upgrade takes.
    /// </summary>
    public float upgradeTime = 10f;

    float upgradeTimer;
    float restTimer;

    public bool IsProduceStructure { get { return SmallType == (int)GameConfig.SMALLTYPES.Farm; } }
    public bool IsFactoryStructure { get { return SmallType == (int)GameConfig.SMALLTYPES.Food; } }
    public bool IsBusinessStructure { get { return SmallType == (int)GameConfig.SMALLTYPES.CakeShop; } }

    int SmallType { get { return structureData.GetBuildingTemplate().smallType; } }

    public virtual void Init(StructureData data)
    {
        structureData = data;
        data.structure = this;
    }

    public bool IsUpgradingAnimState()
    {
        return structureData.State_Animation == 3;
    }

    public bool IsLimitLevel()
    {
        return structureData.GetNextLevelTemplate() == null;
    }

    /// <summary>
    /// The town hall stays, and so does a building under construction or upgrade.
    /// </summary>
    public bool CanDestroy()
    {
        return SmallType != (int)GameConfig.SMALLTYPES.TownHall && structureData.State_Animation != 2 && !IsUpgradingAnimState();
    }

    public List<Vector2> GetGridsMapPosition()
    {
        List<Vector2> cells = new List<Vector2>();
        for (int i = 0; i < structureData.width; i++)
            for (int j = 0; j < structureData.height; j++)
                cells.Add(new Vector2(structureData.x + i, structureData.y + j));
        return cells;
    }

    /// <summary>
    /// State 3 starts an upgrade and pays its cost.
    /// </summary>
    public void SetBuildingState(int state)
    {
        if (state == 3)
        {
            structureData.PayUpgradeCost();
            upgradeTimer = 0;
        }
        structureData.State_Animation = state;
        GameDataManager.SavePlayerData();
    }

    /// <summary>
    /// The items a level of this building can make. The building templates name none, so the
    /// lists stay empty.
    /// </summary>
    public void GetCurrentLevelOpenProduceItems(BuildingTemplate template, out List<string> names, out List<Sprite> icons, out List<int> values)
    {
        names = new List<string>();
        icons = new List<Sprite>();
        values = new List<int>();
    }

    /// <summary>
    /// Opens the panel of this kind of building.
    /// </summary>
    public void OnClickBuilding()
    {
        if (!UIManager.Instance.CanClickBuilding)
            return;
        if (SmallType == (int)GameConfig.SMALLTYPES.HeroHouse)
            UIManager.Instance.OpenHeroHouseInfo(UI_build_herohouse.UINAME, structureData);
        else if (IsProduceStructure)
            UIManager.Instance.OpenProductUI(this);
        else if (IsFactoryStructure || IsBusinessStructure)
            UIManager.Instance.OpenFactoryUI(this);
    }

    void FinishUpgrade()
    {
        structureData.LevelUp();
        structureData.State_Animation = 0;
        GameMain.player.RemoveBuildingQueue(structureData.instanceId);
        QuestionManager.Instance.AddStructureUpgrade(SmallType, structureData.level);
        if (SmallType == (int)GameConfig.SMALLTYPES.TownHall)
            QuestionManager.Instance.AddCenterLevel(structureData.level);
        GameDataManager.SavePlayerData();
    }

    protected virtual void Update()
    {
        if (structureData == null)
            return;
        if (IsUpgradingAnimState())
        {
            upgradeTimer += Time.deltaTime;
            if (upgradeTimer >= upgradeTime)
                FinishUpgrade();
        }
        if (structureData.EnterHeroInsId > -1)
        {
            restTimer += Time.deltaTime;
            int seconds = (int)restTimer;
            if (seconds > 0)
            {
                restTimer -= seconds;
                HeroData hero = GameMain.player.GetHero(structureData.EnterHeroInsId);
                if (hero != null)
                {
                    BuildingTemplate t = structureData.GetBuildingTemplate();
                    if (t.recoveryHpTime > 0)
                    {
                        hero.recoverStrengthTime = t.recoveryHpTime;
                        hero.recoverStrengthValue = t.recoveryHpValue;
                    }
                    hero.Rest(seconds);
                }
            }
        }
    }
}
