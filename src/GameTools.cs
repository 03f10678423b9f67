/*
 * Sets every direct child of a transform active or inactive; grandchildren keep their own flags.
 */
using UnityEngine;

public static class GameTools
{
    public static void ActiveChildren(Transform parent, bool active)
    {
        for (int i = 0; i < parent.childCount; i++)
            parent.GetChild(i).gameObject.SetActive(active);
    }
}
