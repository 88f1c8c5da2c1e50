using UnityEngine.UI;

/// <summary>
/// Resources of the hot-update part: loads the static picture table of the external bundles and
/// head portraits into UI images (player heads by portrait id, pet heads by graphic id).
/// </summary>
public class ResourceManagerHotfix : Manager<ResourceManagerHotfix>
{
    protected override void OnInit()
    {
        base.OnInit();
        ExternalAbManager.Init();
    }

    /// <summary>
    /// Shows the player portrait picId on img; an unknown id clears the image.
    /// </summary>
    public void SetPlayerHeadIcon(Image img, uint picId)
    {
        ExternalAbManager.LoadSpriteAsync(img, picId);
    }

    /// <summary>
    /// Shows the pet head picId on img; an unknown id clears the image.
    /// </summary>
    public void SetPetHeadIcon(Image img, uint picId)
    {
        ExternalAbManager.LoadSpriteAsync(img, picId);
    }
}
