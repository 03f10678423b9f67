using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks to expel a resting hero; confirming runs the house's expel callback, which removes the
/// hero from the player data.
/// </summary>
public class UI_hero_Expel_panel : UIBase
{
    public const string UINAME = "UI_hero_Expel_panel";
    public static UI_hero_Expel_panel Instance;

    public Text text_content;
    public Button btnConfirm;
    public Button btnCancel;

    Action expelAction;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        SetButton(btnConfirm, ClickConfirm);
        SetButton(btnCancel, Close);
        SetButton(btnClose_Back, Close);
    }

    public void Init(int heroInsId, Action expelAction)
    {
        this.expelAction = expelAction;
        text_content.text = GameMain.player.GetHero(heroInsId).name;
        btnConfirm.GetComponentInChildren<Text>().text = TextConstant.herohouse_expelherobtnlabel;
    }

    public void ClickConfirm()
    {
        expelAction();
        Close();
    }

    public void Close()
    {
        UIManager.Instance.CloseUI(UINAME);
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }
}
