using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tutorial panels opened from the guided quests; each names the panel after its class.
/// </summary>
public class UI_teachBase : UIBase
{
    protected static T Open<T>() where T : UI_teachBase
    {
        UIManager.Instance.OpenUI(typeof(T).Name);
        return UIManager.Instance.GetUI(typeof(T).Name).GetComponent<T>();
    }

    protected void Start()
    {
        SetButton(btnClose_Back, Close);
    }

    public void Close()
    {
        UIManager.Instance.CloseUI(GetType().Name);
    }
}

/// <summary>
/// Shows how to lay roads or how to move buildings in edit mode.
/// </summary>
public class UI_teach : UI_teachBase
{
    public GameObject createRoad;
    public GameObject editMode;

    public static void ShowCreateRoad()
    {
        Open<UI_teach>().ShowPage(true);
    }

    public static void ShowEditMode()
    {
        Open<UI_teach>().ShowPage(false);
    }

    void ShowPage(bool road)
    {
        createRoad.SetActive(road);
        editMode.SetActive(!road);
    }
}

/// <summary>
/// Shows where to place the building the quest asks for.
/// </summary>
public class UI_teach_position : UI_teachBase
{
    public Text text_name;

    public static void Show(BuildingTemplate template)
    {
        Open<UI_teach_position>().text_name.text = template.GetName();
    }
}

public class UI_teach_herohouse : UI_teachBase
{
    public static void Show()
    {
        Open<UI_teach_herohouse>();
    }
}

public class UI_teach_weapon : UI_teachBase
{
    public static void Show()
    {
        Open<UI_teach_weapon>();
    }
}

public class UI_teach_Armor : UI_teachBase
{
    public static void Show()
    {
        Open<UI_teach_Armor>();
    }
}

/// <summary>
/// Shows how to start hanging up a fight, or how to collect its reward.
/// </summary>
public class UI_teach_Fight_HangUp : UI_teachBase
{
    public GameObject hangUp;
    public GameObject collect;

    public static void Show(bool isHangUp)
    {
        UI_teach_Fight_HangUp ui = Open<UI_teach_Fight_HangUp>();
        ui.hangUp.SetActive(isHangUp);
        ui.collect.SetActive(!isHangUp);
    }
}
