// Stand-in for NativeGallery (phone gallery plug-in): only phones reach it, and this player is a desktop one,
// so it denies access and loads nothing.
using UnityEngine;

public static class NativeGallery
{
    public enum Permission
    {
        Denied = 0,
        ShouldAsk = 2
    }

    public delegate void MediaPickCallback(string path);

    public static Permission GetImageFromGallery(MediaPickCallback callback, string title = "", string mime = "image/*")
    {
        return Permission.Denied;
    }

    public static Texture2D LoadImageAtPath(string imagePath, int maxSize = -1)
    {
        return null;
    }

    public static void OpenSettings()
    {
    }
}
