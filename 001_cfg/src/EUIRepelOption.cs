/// <summary>
/// Repel options passed by PetInfoWindowPanel; carried, not acted on.
/// </summary>
[System.Flags]
public enum EUIRepelOption
{
    ExceptLayers = 1,
    ExceptMaterialSlots = 2,
}
