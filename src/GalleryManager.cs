using System;
using UnityEngine;

public enum GetPhotoType
{
    Camera,
    Gallery
}

public class GalleryManager : MonoSingletion<GalleryManager>
{
    // Picks a photo with the device's native picker and hands it over as a texture. Platforms
    // without a picker return nothing, as if the player had cancelled.
    public void GetPhoto(GetPhotoType type, Action<Texture> onPicked, bool crop)
    {
        Debug.Log("GalleryManager: no photo picker on this platform (" + type + ")");
    }
}
