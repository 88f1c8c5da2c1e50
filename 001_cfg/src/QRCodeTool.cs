using QRCoder;
using UnityEngine;

/// <summary>
/// Draws a text (a share link, a pay link) as a QR code into a texture of the asked size.
/// </summary>
public class QRCodeTool
{
    /// <summary>
    /// Encodes the text with medium error correction and scales its modules (quiet zone included)
    /// over the whole texture; dark modules are black, the rest white.
    /// </summary>
    public Texture2D NormalEncodeQRCode(string text, Vector2Int size)
    {
        int width = Mathf.Max(1, size.x);
        int height = Mathf.Max(1, size.y);
        using (QRCodeGenerator generator = new QRCodeGenerator())
        using (QRCodeData data = generator.CreateQrCode(text ?? "", QRCodeGenerator.ECCLevel.M))
        {
            int modules = data.ModuleMatrix.Count;
            Color[] pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
            {
                // Texture rows start at the bottom, the matrix rows at the top.
                var row = data.ModuleMatrix[(height - 1 - y) * modules / height];
                for (int x = 0; x < width; x++)
                {
                    pixels[y * width + x] = row[x * modules / width] ? Color.black : Color.white;
                }
            }
            Texture2D texture = new Texture2D(width, height);
            texture.SetPixels(pixels);
            texture.Apply();
            return texture;
        }
    }
}
