using UnityEngine;

/// <summary>
/// The guide panel: StartGuide runs a guide from its first step, closeBtnHandle ends it, and
/// every panel opened during the guide is put under the guide so its mask stays on top.
/// </summary>
public class UI_Guide : UIBase
{
    public const string UINAME = "UI_Guide";
    public static UI_Guide Instance;

    public bool isGuide;
    public GuideProgress guideProgress;

    void Awake()
    {
        Instance = this;
    }

    public void StartGuide(int guideId)
    {
        guideProgress.currentGuideId = guideId;
        guideProgress.currentGuideStepIndex = 0;
        isGuide = true;
        transform.SetAsLastSibling();
    }

    public void RefreshOpenUIState(string uiName)
    {
        if (isGuide)
        {
            transform.SetAsLastSibling();
        }
    }

    public void closeBtnHandle()
    {
        isGuide = false;
        if (guideProgress != null && guideProgress.currentGuideId >= 31)
        {
            GameMain.player.isFightGuided = 1;
        }
        guideProgress = null;
        UIManager.Instance.CloseUI(UINAME);
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }
}
