/*
 * Extensions for Unity Camera and SpriteRenderer. One builds the world-space box that an
 * orthographic camera sees; the other uniformly rescales a sprite so it covers that view.
 */
using UnityEngine;

public static class CameraExtensions
{
    public static Bounds OrthographicBounds(this Camera camera)
    {
        // Height is twice orthographicSize and width is height times the pixel aspect. Example:
        // size 5 at 1920x1080 gives 10 by about 17.78. Depth spans far minus near, with the center
        // moved half the far distance along z.
        float   screenAspect = (float)camera.pixelRect.width / (float)camera.pixelRect.height;
        float   cameraHeight = camera.orthographicSize * 2;
        var position   = camera.transform.position;
        position.z += camera.farClipPlane / 2f;
        Bounds  bounds         = new Bounds(position, new Vector3(cameraHeight * screenAspect, cameraHeight, camera.farClipPlane - camera.nearClipPlane));
        return bounds;
    }

    // 根据camera微调ui的相对位置
    public static void AdaptSpriteRender(this SpriteRenderer renderer, Camera camera)
    {
        // Needs renderer.sprite to be set. bounds already include the current scale, so the factor
        // multiplies the existing localScale.
        Vector3 scale        = renderer.transform.localScale;
        float   cameraHeight = camera.orthographicSize * 2;
        float   cameraWidth  = cameraHeight * camera.aspect;

        float texWith       = renderer.sprite.texture.width;
        float texHeight     = renderer.sprite.texture.height;
        float texRatio      = texWith  / texHeight;
        float cameraWHRatio = cameraWidth / cameraHeight;
        // Checked case by case, every reachable path scales by width when the camera is at least
        // as wide as the texture and by height otherwise. The sprite thus covers the view and
        // overflows on the other axis. Example: a 16:9 camera (1.78) with a 4:3 texture (1.33)
        // scales by width.
        if (cameraWHRatio >= texRatio)
        {
            if (cameraWHRatio >= 1f && texRatio >= 1f || texRatio < 1f)
            {
                scale *= cameraWidth / renderer.bounds.size.x;
            }
            else
            {
                scale *= cameraHeight / renderer.bounds.size.y;
            }
        }
        else
        {
            if (cameraWHRatio <= 1f || texRatio > 1f)
            {
                scale *= cameraHeight / renderer.bounds.size.y;
            }
            else
            {
                scale *= cameraWidth / renderer.bounds.size.x;
            }
        }
        renderer.transform.localScale = scale;
    }
}
