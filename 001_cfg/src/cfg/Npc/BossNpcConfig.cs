/*
 * Holds one BossNpcConfig row decoded from a Bright binary buffer: the constructor reads eight
 * ints and then one string in a fixed order, and the static factory only forwards to that
 * constructor so TbBossNpcConfig can call it once per row. Every setter is private, so a row
 * cannot change after it is built, and ToString dumps all nine fields for logging.
 */
namespace cfg.Npc
{
public sealed class BossNpcConfig : Bright.Config.BeanBase 
{
    public BossNpcConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // Reads are sequential, so this order is the wire layout; moving or dropping one read
        // shifts every later field and leaves the buffer misaligned for the next row.
        TOBOSSARGID = _buf.ReadInt();
        TOBOSSARGIMAGENO = _buf.ReadInt();
        TOBOSSARGNEEDITEM = _buf.ReadInt();
        TOBOSSARGMSG1 = _buf.ReadInt();
        TOBOSSARGMSG2 = _buf.ReadInt();
        TOBOSSARGMSG3 = _buf.ReadInt();
        TOBOSSARGPILOTITEM = _buf.ReadInt();
        TOBOSSARGRANDOMLIST = _buf.ReadInt();
        TOBOSSARGNAME = _buf.ReadString();
    }

    public static BossNpcConfig DeserializeBossNpcConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new BossNpcConfig(_buf);
    }

    public int TOBOSSARGID { get; private set; }
    public int TOBOSSARGIMAGENO { get; private set; }
    public int TOBOSSARGNEEDITEM { get; private set; }
    public int TOBOSSARGMSG1 { get; private set; }
    public int TOBOSSARGMSG2 { get; private set; }
    public int TOBOSSARGMSG3 { get; private set; }
    public int TOBOSSARGPILOTITEM { get; private set; }
    public int TOBOSSARGRANDOMLIST { get; private set; }
    public string TOBOSSARGNAME { get; private set; }
    /// <summary>
    /// Fixed type id returned by GetTypeId; each config class here carries a different one.
    /// </summary>
    public const int __ID__ = -1713744887;
    public override int GetTypeId() => __ID__;

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        return "{ "
        + "TOBOSSARGID:" + TOBOSSARGID + ","
        + "TOBOSSARGIMAGENO:" + TOBOSSARGIMAGENO + ","
        + "TOBOSSARGNEEDITEM:" + TOBOSSARGNEEDITEM + ","
        + "TOBOSSARGMSG1:" + TOBOSSARGMSG1 + ","
        + "TOBOSSARGMSG2:" + TOBOSSARGMSG2 + ","
        + "TOBOSSARGMSG3:" + TOBOSSARGMSG3 + ","
        + "TOBOSSARGPILOTITEM:" + TOBOSSARGPILOTITEM + ","
        + "TOBOSSARGRANDOMLIST:" + TOBOSSARGRANDOMLIST + ","
        + "TOBOSSARGNAME:" + TOBOSSARGNAME + ","
        + "}";
    }
}
}
