using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Base of the panels that UIManager opens by name: the full-screen back area closes the panel.
/// </summary>
public class UIBase : MonoBehaviour
{
    public Button btnClose_Back;

    protected void SetButton(Button btn, UnityAction action)
    {
        btn.onClick.AddListener(action);
    }

    // The leading ints are child indexes from t down to the widget; the last argument is what it shows.
    static Transform Child(Transform t, object[] path)
    {
        for (int i = 0; i < path.Length - 1; i++) t = t.GetChild((int)path[i]);
        return t;
    }

    protected void SetText(Transform t, params object[] path)
    {
        Child(t, path).GetComponent<Text>().text = (string)path[path.Length - 1];
    }

    protected void SetText(Text txt, string content)
    {
        txt.text = content;
    }

    protected void SetText(GameObject go, params object[] path)
    {
        SetText(go.transform, path);
    }

    protected void SetQuality(Transform t, int quality)
    {
        t.GetComponent<Image>().sprite = ResourcesManager.LoadIconSprite("quality_" + quality);
    }

    protected void SetImage(Transform t, params object[] path)
    {
        SetImage(Child(t, path).GetComponent<Image>(), (Sprite)path[path.Length - 1]);
    }

    protected void SetImage(Image img, Sprite sprite)
    {
        img.sprite = sprite;
    }

    protected void SetScrollViewText(ScrollRect scrollRect, Text txt, string content)
    {
        txt.text = content;
        scrollRect.verticalNormalizedPosition = 1;
    }

    protected string GetTime(float seconds)
    {
        return TimeSpan.FromSeconds(seconds).ToString(@"hh\:mm\:ss");
    }
}
