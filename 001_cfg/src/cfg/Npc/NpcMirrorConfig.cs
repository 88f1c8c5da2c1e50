/*
 * Holds one NpcMirrorConfig row whose only field, GraNo, is an int read from a Bright buffer;
 * TbNpcMirrorConfig keys rows by it.
 */
namespace cfg.Npc
{
public sealed class NpcMirrorConfig : Bright.Config.BeanBase 
{
    public NpcMirrorConfig(Bright.Serialization.ByteBuf _buf) 
    {
        GraNo = _buf.ReadInt();
    }

    public static NpcMirrorConfig DeserializeNpcMirrorConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new NpcMirrorConfig(_buf);
    }

    public int GraNo { get; private set; }
    public const int __ID__ = 359181333;
    public override int GetTypeId() => __ID__;

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // For GraNo 5 this returns "{ GraNo:5,}", trailing comma included.
        return "{ "
        + "GraNo:" + GraNo + ","
        + "}";
    }
}
}
