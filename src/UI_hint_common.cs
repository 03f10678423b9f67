using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Common message box: a title, a text and OK/cancel buttons; each button runs its callback, if
/// any, and closes the box. Reading Instance opens the box.
/// </summary>
public class UI_hint_common : UIBase
{
    public const string UINAME = "UI_hint_common";
    static UI_hint_common instance;

    public Text text_title;
    public Text text_content;
    public Button btnOK;
    public Button btnCancel;

    Action okAction;
    Action cancelAction;

    public static UI_hint_common Instance
    {
        get
        {
            if (instance == null)
                UIManager.Instance.OpenUI(UINAME);
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        SetButton(btnOK, ClickOK);
        SetButton(btnCancel, ClickCancel);
    }

    public void Show2(string content, Action okAction, Action cancelAction, string title)
    {
        text_content.text = content.Replace("\\n", "\n");
        text_title.text = title;
        this.okAction = okAction;
        this.cancelAction = cancelAction;
        btnCancel.gameObject.SetActive(cancelAction != null);
    }

    void ClickOK()
    {
        Close();
        okAction?.Invoke();
    }

    void ClickCancel()
    {
        Close();
        cancelAction?.Invoke();
    }

    void Close()
    {
        instance = null;
        UIManager.Instance.CloseUI(UINAME);
    }
}
