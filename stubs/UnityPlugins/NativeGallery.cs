// Engine stand-in (not Unity): NativeGallery plug-in; headless there is no gallery (saves fail, picks are cancelled).
using System.IO;
using UnityEngine;

public static class NativeGallery
{
    public enum Permission { Denied = 0, Granted = 1, ShouldAsk = 2 }

    public delegate void MediaSaveCallback(bool success, string path);
    public delegate void MediaPickCallback(string path);

    public static Permission SaveImageToGallery(Texture2D image, string album, string filename, MediaSaveCallback callback = null)
    {
        if (callback != null) callback(false, null);
        return Permission.Denied;
    }

    public static Permission GetImageFromGallery(MediaPickCallback callback, string title = "", string mime = "image/*")
    {
        if (callback != null) callback(null);
        return Permission.Granted;
    }

    public static Texture2D LoadImageAtPath(string imagePath, int maxSize = -1, bool markTextureNonReadable = true, bool generateMipmaps = true, bool linearColorSpace = false)
    {
        if (string.IsNullOrEmpty(imagePath) || !File.Exists(imagePath)) return null;
        Texture2D tex = new Texture2D(2, 2);
        tex.LoadImage(File.ReadAllBytes(imagePath));
        return tex;
    }
}

namespace NativeGalleryNamespace
{
    internal static class NamespacePlaceholder { }
}
