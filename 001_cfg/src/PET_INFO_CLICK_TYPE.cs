/// <summary>
/// What the action button of the pet info window does: nothing, put the pet in, or take it out.
/// </summary>
public enum PET_INFO_CLICK_TYPE
{
    NONE,
    PUTIN,
    TAKEOUT,
}
