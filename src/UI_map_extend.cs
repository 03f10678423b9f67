/*
 * Lists the items needed to open the next map area and pays for it. Init looks up the template for
 * OpenAreaIndex + 1, writes "name have/need" for each item, and enables the button only when the
 * bag holds enough of every item; with no template it clears the text and disables the button.
 * ClickExtend checks the bag again, removes each cost, raises OpenAreaIndex, saves and closes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the items the next map area needs; extending pays them from the bag and opens the area.
/// </summary>
public class UI_map_extend : UIBase
{
    public const string UINAME = "UI_map_extend";
    public static UI_map_extend Instance;

    public Text text_needItems;
    public Button btnExtend;

    AreaExtend template;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        SetButton(btnExtend, ClickExtend);
        SetButton(btnClose_Back, Close);
    }

    public void Init()
    {
        // For example, with OpenAreaIndex 2 the template for area 3 is read; only ClickExtend
        // raises the index.
        template = AreaExtendTemplateManager.GetAreaExtendTemplate(GameMain.player.OpenAreaIndex + 1);
        if (template == null)
        {
            text_needItems.text = "";
            btnExtend.interactable = false;
            return;
        }
        int[] ids = template.GetItemIds();
        int[] count = template.GetItemCount();
        string str = "";
        for (int i = 0; i < ids.Length; i++)
        {
            str += ItemTemplateManager.GetGameItemTemplate(ids[i]).name + " " + GameMain.player.bag.GetItemCountByTemplateId(ids[i]) + "/" + count[i] + "\n";
        }
        text_needItems.text = str;
        btnExtend.interactable = CanExtend();
    }

    bool CanExtend()
    {
        int[] ids = template.GetItemIds();
        int[] count = template.GetItemCount();
        for (int i = 0; i < ids.Length; i++)
        {
            if (GameMain.player.bag.GetItemCountByTemplateId(ids[i]) < count[i])
                return false;
        }
        return true;
    }

    public void ClickExtend()
    {
        // Checked again because the bag may have changed after Init set the button state.
        if (template == null || !CanExtend())
            return;
        int[] ids = template.GetItemIds();
        int[] count = template.GetItemCount();
        for (int i = 0; i < ids.Length; i++)
        {
            GameMain.player.bag.RemoveItem(ids[i], count[i]);
        }
        GameMain.player.OpenAreaIndex++;
        // The save comes after both the items are removed and the index is raised, so the stored
        // data holds both changes.
        GameDataManager.SavePlayerData();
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
