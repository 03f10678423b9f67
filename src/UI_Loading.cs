using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loading window: each UpdateWindow counts one loaded part; when all maxCount parts are in, the
/// callback runs and the window closes.
/// </summary>
public class UI_Loading : UIBase
{
    public const string UINAME = "UI_Loading";
    public static UI_Loading Instance;

    public Image img_progress;
    public Text text_progress;

    float maxCount;
    float count;
    Action func;

    void Awake()
    {
        Instance = this;
    }

    public void ShowWindow(float maxCount, Action func)
    {
        this.maxCount = maxCount;
        this.func = func;
        count = 0;
        Refresh();
    }

    public void UpdateWindow()
    {
        count++;
        Refresh();
        if (count >= maxCount)
        {
            Instance = null;
            UIManager.Instance.CloseUI(UINAME);
            func?.Invoke();
        }
    }

    void Refresh()
    {
        img_progress.fillAmount = count / maxCount;
        text_progress.text = TextConstant.common_loadinglabel + (int)(img_progress.fillAmount * 100) + "%";
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }
}
