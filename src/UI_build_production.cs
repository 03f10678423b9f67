/*
 * Shows one building's name, level and produced items: Init reads the building's template and
 * current level, then writes each item the level opens as a "name amount" line.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Info panel of a producing building: its name, level and the items its level makes.
/// </summary>
public class UI_build_production : UIBase
{
    public Text text_name;
    public Text text_level;
    public Text text_produce;

    protected Structure structure;

    protected void Start()
    {
        SetButton(btnClose_Back, Close);
    }

    public void Init(Structure structure)
    {
        this.structure = structure;
        BuildingTemplate template = structure.structureData.GetBuildingTemplate();
        text_name.text = template.GetName();
        text_level.text = "Lv." + structure.structureData.level;
        structure.GetCurrentLevelOpenProduceItems(template, out List<string> names, out List<Sprite> icons, out List<int> values);
        string str = "";
        // Names and values are paired by index, so both lists must have the same length; an empty
        // list leaves the text empty.
        for (int i = 0; i < names.Count; i++)
        {
            str += names[i] + " " + values[i] + "\n";
        }
        text_produce.text = str;
    }

    public void Close()
    {
        // The runtime class name is the UI key here, so a subclass closes under its own name.
        UIManager.Instance.CloseUI(GetType().Name);
    }
}
