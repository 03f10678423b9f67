using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The map's grid: its size from the map editor data, and per cell a flag, 1 where a building
/// stands and 0 where the cell is free. The map parent holds the map's objects across scenes.
/// </summary>
public class MapBuildingManager
{
    public static MapBuildingManager Instance = new MapBuildingManager();
    /// <summary>
    /// Hint marks over the map; the main UI takes them under its own transform.
    /// </summary>
    public static List<GameObject> hint = new List<GameObject>();

    public GameObject mapParent;
    public int width;
    public int height;
    public int[,] gridFlags;

    public void CreateMapParent()
    {
        mapParent = new GameObject("MapParent");
        Object.DontDestroyOnLoad(mapParent);
    }

    public void LoadMapEditorData()
    {
        JsonData data = JsonMapper.ToObject(FileTools.LoadDataFromAB("mapeditor.json"));
        width = (int)data["width"];
        height = (int)data["height"];
    }

    public void GenerateTileMap()
    {
        gridFlags = new int[width, height];
    }

    public void SetBuildingGridFlag(List<Vector2> cells, int flag)
    {
        foreach (Vector2 cell in cells)
            gridFlags[(int)cell.x, (int)cell.y] = flag;
    }
}
