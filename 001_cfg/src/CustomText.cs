using TMPro;

/// <summary>
/// The game's text component.
/// </summary>
public class CustomText : TextMeshProUGUI
{
}
