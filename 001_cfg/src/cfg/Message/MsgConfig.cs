/*
 * Holds one message record read from a buffer as an int Id followed by a string, created through
 * DeserializeMsgConfig by the message table, which keys it by Id.
 */
namespace cfg.Message {
public sealed class MsgConfig : Bright.Config.BeanBase 
{
    public const int __ID__ = 895830204;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// Id must be read before Msg to match the buffer layout.
    /// </summary>
    public MsgConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Msg = _buf.ReadString();
    }

    public static MsgConfig DeserializeMsgConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new Message.MsgConfig(_buf);
    }

    /// <summary>
    /// 消息ID
    /// </summary>
    public int Id { get; private set; }
    /// <summary>
    /// 消息内容
    /// </summary>
    public string Msg { get; private set; }

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// No-op, so Msg is never passed to the translator and keeps its loaded text.
    /// </summary>
    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// For example, Id 3 with Msg "Hi" gives "{ Id:3,Msg:Hi,}".
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "Msg:" + Msg + ","
        + "}";
    }
}
}
