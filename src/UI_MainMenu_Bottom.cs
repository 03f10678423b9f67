using UnityEngine;

/// <summary>
/// The main menu bar at the bottom of the city screen, a scene object.
/// </summary>
public class UI_MainMenu_Bottom : UIBase
{
    public static UI_MainMenu_Bottom Instance;

    void Awake()
    {
        Instance = this;
    }

    public void Show()
    {
        gameObject.SetActive(true);
        UIManager.Instance.SetCanvaseGroupEnabled(gameObject, true);
    }
}
