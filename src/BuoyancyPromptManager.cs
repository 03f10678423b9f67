/*
 * Turns item gains into text tips under the hint UI. ShowItemTip looks up the item's template and
 * hands its icon, name, count and quality to UIManager.ShowGetItemTip. AddItemInfoTip builds each
 * tip and starts its timed removal. tipCount counts the live tips so that the panel closes only
 * when the last one is destroyed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Floats gain tips over the hint panel; each tip fades after a while, and the panel closes
/// with the last one.
/// </summary>
public class BuoyancyPromptManager : MonoSingletion<BuoyancyPromptManager>
{
    public const string HINTUI = "ui_build_hint_common";
    public const float TIPTIME = 1.5f;

    public enum itemTipType
    {
        item,
        twoRext,
    }

    int tipCount;

    public void ShowItemTip(int itemId, int count)
    {
        GameItemTemplate template = ItemTemplateManager.GetGameItemTemplate(itemId);
        UIManager.Instance.ShowGetItemTip(itemTipType.item, template.icon, template.name, count, template.quality);
    }

    public void AddItemInfoTip(itemTipType type, string iconName, string itemName, int count, int quality)
    {
        GameObject tip = new GameObject("tip");
        tip.transform.SetParent(UIManager.Instance.GetUI(HINTUI).transform);
        Text text = tip.AddComponent<Text>();
        // twoRext joins the two strings with no icon and keeps the default text color; item adds
        // an icon child, appends " x" and the count, and colors the text by quality.
        if (type == itemTipType.twoRext)
        {
            text.text = iconName + " " + itemName;
        }
        else
        {
            GameObject icon = new GameObject("icon");
            icon.transform.SetParent(tip.transform);
            icon.AddComponent<Image>().sprite = ResourcesManager.LoadIconSprite(iconName);
            text.text = itemName + " x" + count;
            // quality indexes the six-entry QualityOutlineColor, so it must be 0 to 5; for
            // example, quality 2 uses QualityOutlineColor[2].
            ColorUtility.TryParseHtmlString(GameConfig.QualityOutlineColor[quality], out Color c);
            text.color = c;
        }
        // The count rises before the coroutine starts, so HideTip's decrement always pairs with
        // it.
        tipCount++;
        StartCoroutine(HideTip(tip));
    }

    IEnumerator HideTip(GameObject tip)
    {
        yield return new WaitForSeconds(TIPTIME);
        Destroy(tip);
        tipCount--;
        // A tip added during another tip's wait keeps the count above zero, so the panel stays
        // open.
        if (tipCount == 0)
        {
            UIManager.Instance.CloseUI(HINTUI);
        }
    }
}
