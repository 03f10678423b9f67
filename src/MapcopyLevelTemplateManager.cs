/*
 * Reads the map copy level table from mapcopylevel.json into a static dictionary keyed by level id
 * and hands levels out by id. Load must run before any lookup; until then, or for an unknown id,
 * the lookup gives null.
 */
using System.Collections.Generic;
using LitJson;

public class MapCopyOwn
{
    public int id;
    public int count;
}

public class MapcopyLevelTemplate
{
    public int id;
    public int ChapterNumber;
    public int mapcopyNum;
    public string name;
    public int bossid;
    public int fightStrengthUse;
    /// <summary>
    /// Four troop slots; an empty slot is null.
    /// </summary>
    public MapCopyOwn[] Monsters;
    public List<MapCopyOwn> ProduceItems;
}

public class MapcopyLevelTemplateManager
{
    static Dictionary<int, MapcopyLevelTemplate> templates = new Dictionary<int, MapcopyLevelTemplate>();

    public static void Load()
    {
        templates.Clear();
        // A later entry with an id already seen replaces the earlier one instead of throwing.
        foreach (MapcopyLevelTemplate t in JsonMapper.ToObject<List<MapcopyLevelTemplate>>(FileTools.LoadDataFromAB("mapcopylevel.json")))
            templates[t.id] = t;
    }

    public static MapcopyLevelTemplate GetMapcopyLevelTemplate(int id)
    {
        MapcopyLevelTemplate t;
        templates.TryGetValue(id, out t);
        return t;
    }
}
