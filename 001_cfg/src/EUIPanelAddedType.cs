/// <summary>
/// Constructor flag of the store exchange panels.
/// </summary>
public enum EUIPanelAddedType
{
    Overlay = 1,
}
