using UnityEngine;

/// <summary>
/// The building option menu, a scene object that UIManager switches on and off instead of loading.
/// </summary>
public class UI_BuildingOption : UIBase
{
    public const string UINAME = "UI_BuildingOption";
    public static UI_BuildingOption Instance;

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    public void SetUIState(bool state)
    {
        gameObject.SetActive(state);
    }

    public void click_cancel()
    {
        UIManager.Instance.CloseUI(UINAME);
    }
}
