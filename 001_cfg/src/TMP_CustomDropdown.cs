using TMPro;

/// <summary>
/// The game's dropdown; Rotation_Z is the turn of its arrow.
/// </summary>
public class TMP_CustomDropdown : TMP_Dropdown
{
    public float Rotation_Z;
}
