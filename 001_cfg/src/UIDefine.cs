/// <summary>
/// Panel ids; StallPanel is the repel group of the stall screens (every screen region).
/// </summary>
public enum UIDefine
{
    StallPanel = EUIRepelGroup.ALL,
}
