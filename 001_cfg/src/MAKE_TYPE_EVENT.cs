/// <summary>
/// Events of MakeManager.OnEvent: recipe list, production result, gem stone result.
/// </summary>
public enum MAKE_TYPE_EVENT
{
    RECIPE,
    PRODUCTION,
    GEMSTONE,
}
