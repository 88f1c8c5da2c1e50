/// <summary>
/// The views (tabs) of the crafting panel: make, identify, repair, inlay, gem stones, enhance, refine.
/// </summary>
public enum MakeViewType
{
    Make,
    Identify,
    Repair,
    Mosaic,
    GemStone,
    Intensify,
    XiLian,
}
