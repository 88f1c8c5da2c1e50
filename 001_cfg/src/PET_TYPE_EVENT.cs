/// <summary>
/// Events of PetManager.OnEvent: free points, stat reset/refinement, bond, encyclopedia.
/// </summary>
public enum PET_TYPE_EVENT
{
    BP_REFRESH,
    BP_ADD,
    BP_RESET,
    RESETING,
    REPLACE,
    RESET_FILE,
    RESETMUTATION,
    PET_SOLDER,
    BOOK,
    PET_BOOK_INIT,
    PET_BOOK_CHANGE,
}
