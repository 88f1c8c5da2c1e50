/// <summary>
/// How far a map object is set up: not at all, spawned, or spawned and initialised for display.
/// </summary>
public enum ObjectValidType
{
    ENTITY_INVALID,
    ENTITY_VALID,
    ENTITY_VALID_DISPLAY
}
