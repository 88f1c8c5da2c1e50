using UnityEngine.UI;

/// <summary>
/// Loads head portraits into UI images: player heads by portrait id, pet heads by graphic id, both
/// from the static picture table of the external bundles.
/// </summary>
public class ResourceManagerHotfix : Manager<ResourceManagerHotfix>
{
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
