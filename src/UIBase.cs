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
}
