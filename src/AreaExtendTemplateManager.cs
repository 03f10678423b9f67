using System.Collections.Generic;
using LitJson;

/// <summary>
/// The items needed to open one map area; needItems holds {itemId, count} pairs.
/// </summary>
public class AreaExtend
{
    public int id;
    public int[][] needItems;

    public int[] GetItemIds()
    {
        return System.Array.ConvertAll(needItems, n => n[0]);
    }

    public int[] GetItemCount()
    {
        return System.Array.ConvertAll(needItems, n => n[1]);
    }
}

public class AreaExtendTemplateManager
{
    static Dictionary<int, AreaExtend> templates = new Dictionary<int, AreaExtend>();

    public static void Load()
    {
        templates.Clear();
        foreach (AreaExtend t in JsonMapper.ToObject<List<AreaExtend>>(FileTools.LoadDataFromAB("areaextend.json")))
            templates[t.id] = t;
    }

    /// <summary>
    /// The template of the area with the given index.
    /// </summary>
    public static AreaExtend GetAreaExtendTemplate(int index)
    {
        AreaExtend t;
        templates.TryGetValue(index, out t);
        return t;
    }
}
