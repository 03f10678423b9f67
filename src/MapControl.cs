using UnityEngine;

/// <summary>
/// The map view: in editor mode buildings are moved instead of opened.
/// </summary>
public class MapControl : MonoBehaviour
{
    public static MapControl Instance;
    public bool isEditorMode;

    void Awake()
    {
        Instance = this;
    }

    public void SetMapModleEditorState(bool state)
    {
        isEditorMode = state;
    }
}
