/// <summary>
/// CustomChat.MsgType: 0 text, 1 image, 2 file (an upload in progress).
/// </summary>
public enum CustomChatType
{
    Msg = 0,
    Image = 1,
    File = 2,
}
