using System.Collections.Generic;

/// <summary>
/// The player's bag: a fixed number of grids, each holding one kind of item. Gold (269) and
/// diamonds (270) are kept on PlayerData and take no grid.
/// </summary>
public class PlayerBag
{
    public int maxGridCount = 40;
    public List<OnhookGrid> grids = new List<OnhookGrid>();

    public void InitBagGrids()
    {
        grids = new List<OnhookGrid>();
    }

    public static bool IsCurrency(int itemId)
    {
        return itemId == 269 || itemId == 270;
    }

    OnhookGrid GetGrid(int itemId)
    {
        return grids.Find(g => g.itemId == itemId);
    }

    public int GetItemCountByTemplateId(int itemId)
    {
        OnhookGrid g = GetGrid(itemId);
        return g == null ? 0 : g.count;
    }

    /// <summary>
    /// True when every item fits: each kind not yet in the bag needs one free grid.
    /// </summary>
    public bool CheckBagIsFull(List<OnhookGrid> items)
    {
        List<int> newIds = new List<int>();
        foreach (OnhookGrid item in items)
        {
            if (!IsCurrency(item.itemId) && GetGrid(item.itemId) == null && !newIds.Contains(item.itemId))
                newIds.Add(item.itemId);
        }
        return grids.Count + newIds.Count <= maxGridCount;
    }

    public void AddItem(int itemId, int count)
    {
        OnhookGrid g = GetGrid(itemId);
        if (g == null)
        {
            g = new OnhookGrid { itemId = itemId };
            grids.Add(g);
        }
        g.count += count;
    }

    /// <summary>
    /// Takes count items away; false, with the bag unchanged, when there are not enough.
    /// </summary>
    public bool RemoveItem(int itemId, int count)
    {
        OnhookGrid g = GetGrid(itemId);
        if (g == null || g.count < count)
            return false;
        g.count -= count;
        if (g.count == 0)
            grids.Remove(g);
        return true;
    }
}
