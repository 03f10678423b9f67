/*
 * A panel whose back area, wired in Start, closes it through UIManager by name.
 */
using UnityEngine;

public class UI_Sign_in : UIBase
{
    public const string UINAME = "UI_Sign_in";

    void Start()
    {
        btnClose_Back.onClick.AddListener(Close);
    }

    public void Close()
    {
        UIManager.Instance.CloseUI(UINAME);
    }
}
