/*
 * A panel whose only wiring is a close button that closes it by UINAME.
 */
using UnityEngine;

public class UI_gift : UIBase
{
    public const string UINAME = "UI_gift";

    void Start()
    {
        btnClose_Back.onClick.AddListener(Close);
    }

    public void Close()
    {
        UIManager.Instance.CloseUI(UINAME);
    }
}
