/// <summary>
/// Events of SkinManager (its OnEvent); the argument is the title or frame reply.
/// </summary>
public enum SKIN_TYPE_EVENT
{
    TITLE,
    FRAME,
}
