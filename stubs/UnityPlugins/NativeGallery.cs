// Engine stand-in (not Unity): NativeGallery plug-in; headless the gallery is the run folder's gallery/ (a save writes the
// image's PNG into gallery/<album>/, a pick takes the gallery's first file, or is cancelled when it holds none).
using System.IO;
using UnityEngine;

public static class NativeGallery
{
    public enum Permission { Denied = 0, Granted = 1, ShouldAsk = 2 }

    public delegate void MediaSaveCallback(bool success, string path);
    public delegate void MediaPickCallback(string path);

    public static Permission SaveImageToGallery(Texture2D image, string album, string filename, MediaSaveCallback callback = null)
    {
        string path = Path.GetFullPath(Path.Combine(Application.persistentDataPath, "..", "gallery", album, filename));
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, image.EncodeToPNG());
        if (callback != null) callback(true, path);
        return Permission.Granted;
    }

    public static Permission GetImageFromGallery(MediaPickCallback callback, string title = "", string mime = "image/*")
    {
        string gallery = Path.Combine(Application.persistentDataPath, "..", "gallery");
        string[] files = Directory.Exists(gallery) ? Directory.GetFiles(gallery) : new string[0];
        System.Array.Sort(files, System.StringComparer.Ordinal);
        if (callback != null) callback(files.Length > 0 ? Path.GetFullPath(files[0]) : null);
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
