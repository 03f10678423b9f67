/*
 * A panel whose back area closes it through UIManager. It holds itself as Instance while alive and
 * clears that only if it is still the current one.
 */
using UnityEngine;

public class UI_Friends_visit : UIBase
{
    public const string UINAME = "UI_Friends_visit";

    public static UI_Friends_visit Instance;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        btnClose_Back.onClick.AddListener(Close);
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
