/*
 * Loads an image file through NativeGallery and hands its bytes, together with the original path,
 * to the callback given to the constructor. Nothing happens until Init is called. The texture is
 * re-encoded as JPEG when the path ends in .jpg or .jpeg, and as PNG otherwise. When the load
 * fails, a tip is shown instead and the callback is not called.
 */
using UnityEngine;
using System.IO;
using NativeGalleryNamespace;

public class SendImageFile
{
    string m_FilePath;
    System.Action<byte[],string> m_Action;

    public SendImageFile(string filePath,System.Action<byte[], string> action)
    {
        m_FilePath = filePath;
        m_Action = action;
    }
    public void Init()
    {
        byte[] data = null;
        Debug.Log("BeginLoadExternalImage:" + m_FilePath);
        Texture2D image = NativeGallery.LoadImageAtPath(m_FilePath, -1, false, false, false);
        if (image != null)
        {
            string extension = Path.GetExtension(m_FilePath);
            // The comparison is case-sensitive, so a path ending in .JPG is encoded as PNG.
            if (extension == ".jpg" || extension == ".jpeg")
            {
                data = image.EncodeToJPG();
            }
            else
            {
                data = image.EncodeToPNG();
            }
            // Only the encoded bytes are passed on, so the texture is destroyed as soon as they
            // exist.
            Object.Destroy(image);
        }
        OnLoadComplete(data);
    }

    void OnLoadComplete(byte[] imageData)
    {
        if (imageData == null)
        {
            //图像数据为空  
            Manager<NotifyManager>.Instance.Tip("获取图片失败", false);
            return;
        }
        //图像加载成功  
        if(m_Action!=null)
        {
            m_Action(imageData,m_FilePath);
        }
    }
}
