/// <summary>
/// The saved state of one building on the map. The scene object showing it is its Structure.
/// </summary>
public class StructureData
{
    public int instanceId;
    public int templateId;
    public int level { get { return GetBuildingTemplate().Level; } }
    /// <summary>
    /// Grid cell of the building's corner and its size in cells.
    /// </summary>
    public int x;
    public int y;
    public int width = 1;
    public int height = 1;
    /// <summary>
    /// Instance id of the hero living here (hero houses), -1 for none.
    /// </summary>
    public int EnterHeroInsId = -1;
    /// <summary>
    /// 0 normal, 1 working, 2 being built, 3 upgrading
    /// </summary>
    public int State_Animation;

    internal Structure structure;

    public BuildingTemplate GetBuildingTemplate()
    {
        return StructureTemplateManager.GetBuildingData(templateId);
    }

    public Structure GetStructure()
    {
        return structure;
    }

    public BuildingTemplate GetNextLevelTemplate()
    {
        return StructureTemplateManager.GetBuildingData(GetBuildingTemplate().nextLevelId);
    }

    /// <summary>
    /// The next level exists and the player meets its town-hall, prosperity, gold and item needs.
    /// </summary>
    public bool CanUpgrade()
    {
        BuildingTemplate next = GetNextLevelTemplate();
        if (next == null || State_Animation != 0)
            return false;
        Structure townHall = GameDataManager.GetTownHall();
        if (next.needCitycenterLevel > 0 && (townHall == null || townHall.structureData.level < next.needCitycenterLevel))
            return false;
        if (next.needProsperity > GameDataManager.ProsperityValue)
            return false;
        PlayerData player = GameMain.player;
        return player.goldCoin >= next.payMoney
            && (next.needItem1Count <= 0 || player.bag.GetItemCountByTemplateId(next.needItem1Id) >= next.needItem1Count)
            && (next.needItem2Count <= 0 || player.bag.GetItemCountByTemplateId(next.needItem2Id) >= next.needItem2Count);
    }

    /// <summary>
    /// Takes the next level's gold and items, as far as the player has them.
    /// </summary>
    public void PayUpgradeCost()
    {
        BuildingTemplate next = GetNextLevelTemplate();
        PlayerData player = GameMain.player;
        player.goldCoin = System.Math.Max(0, player.goldCoin - next.payMoney);
        PayItem(next.needItem1Id, next.needItem1Count);
        PayItem(next.needItem2Id, next.needItem2Count);
    }

    void PayItem(int itemId, int count)
    {
        int have = GameMain.player.bag.GetItemCountByTemplateId(itemId);
        if (count > 0 && have > 0)
            GameMain.player.bag.RemoveItem(itemId, System.Math.Min(have, count));
    }

    /// <summary>
    /// Moves to the next level template.
    /// </summary>
    public void LevelUp()
    {
        BuildingTemplate next = GetNextLevelTemplate();
        templateId = next.id;
    }
}
