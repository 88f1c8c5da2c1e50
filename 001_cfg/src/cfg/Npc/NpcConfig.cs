/*
 * Decodes one NpcConfig row from a Bright binary buffer into properties with private setters, so a
 * row is fixed after construction. The constructor reads twenty-four ints and three strings in a
 * set order, and DeserializeNpcConfig just forwards to it so TbNpcConfig can build one row per
 * count. Its read sequence and properties are the same as DungeonNpcConfig's; only the class name
 * and type id differ. ToString lists every field for logging.
 */
namespace cfg.Npc
{
public sealed class NpcConfig : Bright.Config.BeanBase 
{
    public NpcConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // Index is what TbNpcConfig keys its dictionary by; a repeated value in one buffer makes
        // table loading throw.
        Index = _buf.ReadInt();
        Npcid = _buf.ReadInt();
        // The two strings sit between int fields, so the exact order of ReadInt and ReadString
        // calls must match how the buffer was written, or every field after the mismatch is
        // decoded from the wrong bytes.
        NPCFUN = _buf.ReadString();
        NPCCREATENAME = _buf.ReadString();
        NPCCREATEBELONG = _buf.ReadInt();
        NPCCREATECFGID = _buf.ReadInt();
        NPCCREATEDUNGEONSEQNO = _buf.ReadInt();
        NPCCREATEMAKEATNOBODY = _buf.ReadInt();
        NPCCREATEMAKEATNOSEE = _buf.ReadInt();
        NPCCREATEMAPID = _buf.ReadInt();
        NPCCREATEFLOORID = _buf.ReadInt();
        NPCCREATEBORNLEFTUPX = _buf.ReadInt();
        NPCCREATEBORNLEFTUPY = _buf.ReadInt();
        NPCCREATEBORNRIGHTDOWNX = _buf.ReadInt();
        NPCCREATEBORNRIGHTDOWNY = _buf.ReadInt();
        NPCCREATEMOVELEFTUPX = _buf.ReadInt();
        NPCCREATEMOVELEFTUPY = _buf.ReadInt();
        NPCCREATEMOVERIGHTDOWNX = _buf.ReadInt();
        NPCCREATEMOVERIGHTDOWNY = _buf.ReadInt();
        NPCCREATELV = _buf.ReadInt();
        NPCCREATELOOPFUNCTIME = _buf.ReadInt();
        NPCCREATEDIR = _buf.ReadInt();
        NPCCREATEBASEIMAGENUMBER = _buf.ReadInt();
        NPCCREATETIME = _buf.ReadInt();
        NPCCREATEBORNNUM = _buf.ReadInt();
        NPCCREATEDATE = _buf.ReadInt();
        // After this last read the buffer points at the next row, which the table constructor's
        // loop relies on.
        Argument = _buf.ReadString();
    }

    public static NpcConfig DeserializeNpcConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new NpcConfig(_buf);
    }

    public int Index { get; private set; }
    public int Npcid { get; private set; }
    public string NPCFUN { get; private set; }
    public string NPCCREATENAME { get; private set; }
    public int NPCCREATEBELONG { get; private set; }
    public int NPCCREATECFGID { get; private set; }
    public int NPCCREATEDUNGEONSEQNO { get; private set; }
    public int NPCCREATEMAKEATNOBODY { get; private set; }
    public int NPCCREATEMAKEATNOSEE { get; private set; }
    public int NPCCREATEMAPID { get; private set; }
    public int NPCCREATEFLOORID { get; private set; }
    public int NPCCREATEBORNLEFTUPX { get; private set; }
    public int NPCCREATEBORNLEFTUPY { get; private set; }
    public int NPCCREATEBORNRIGHTDOWNX { get; private set; }
    public int NPCCREATEBORNRIGHTDOWNY { get; private set; }
    public int NPCCREATEMOVELEFTUPX { get; private set; }
    public int NPCCREATEMOVELEFTUPY { get; private set; }
    public int NPCCREATEMOVERIGHTDOWNX { get; private set; }
    public int NPCCREATEMOVERIGHTDOWNY { get; private set; }
    public int NPCCREATELV { get; private set; }
    public int NPCCREATELOOPFUNCTIME { get; private set; }
    public int NPCCREATEDIR { get; private set; }
    public int NPCCREATEBASEIMAGENUMBER { get; private set; }
    public int NPCCREATETIME { get; private set; }
    public int NPCCREATEBORNNUM { get; private set; }
    public int NPCCREATEDATE { get; private set; }
    public string Argument { get; private set; }
    /// <summary>
    /// Type id exposed through GetTypeId; it is not DungeonNpcConfig's id, which lets the two
    /// same-shaped classes be told apart.
    /// </summary>
    public const int __ID__ = 273847926;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// Empty body: when TbNpcConfig.Resolve iterates its rows, each call returns with the row
    /// unchanged.
    /// </summary>
    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// Empty body, so the translator callback is never called and the three string fields keep
    /// their buffer text.
    /// </summary>
    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // Produces "Name:value," for each property with a trailing comma before the brace, e.g. "{
        // Index:1,Npcid:2,...,Argument:,}" for an empty Argument; null strings print as nothing.
        return "{ "
        + "Index:" + Index + ","
        + "Npcid:" + Npcid + ","
        + "NPCFUN:" + NPCFUN + ","
        + "NPCCREATENAME:" + NPCCREATENAME + ","
        + "NPCCREATEBELONG:" + NPCCREATEBELONG + ","
        + "NPCCREATECFGID:" + NPCCREATECFGID + ","
        + "NPCCREATEDUNGEONSEQNO:" + NPCCREATEDUNGEONSEQNO + ","
        + "NPCCREATEMAKEATNOBODY:" + NPCCREATEMAKEATNOBODY + ","
        + "NPCCREATEMAKEATNOSEE:" + NPCCREATEMAKEATNOSEE + ","
        + "NPCCREATEMAPID:" + NPCCREATEMAPID + ","
        + "NPCCREATEFLOORID:" + NPCCREATEFLOORID + ","
        + "NPCCREATEBORNLEFTUPX:" + NPCCREATEBORNLEFTUPX + ","
        + "NPCCREATEBORNLEFTUPY:" + NPCCREATEBORNLEFTUPY + ","
        + "NPCCREATEBORNRIGHTDOWNX:" + NPCCREATEBORNRIGHTDOWNX + ","
        + "NPCCREATEBORNRIGHTDOWNY:" + NPCCREATEBORNRIGHTDOWNY + ","
        + "NPCCREATEMOVELEFTUPX:" + NPCCREATEMOVELEFTUPX + ","
        + "NPCCREATEMOVELEFTUPY:" + NPCCREATEMOVELEFTUPY + ","
        + "NPCCREATEMOVERIGHTDOWNX:" + NPCCREATEMOVERIGHTDOWNX + ","
        + "NPCCREATEMOVERIGHTDOWNY:" + NPCCREATEMOVERIGHTDOWNY + ","
        + "NPCCREATELV:" + NPCCREATELV + ","
        + "NPCCREATELOOPFUNCTIME:" + NPCCREATELOOPFUNCTIME + ","
        + "NPCCREATEDIR:" + NPCCREATEDIR + ","
        + "NPCCREATEBASEIMAGENUMBER:" + NPCCREATEBASEIMAGENUMBER + ","
        + "NPCCREATETIME:" + NPCCREATETIME + ","
        + "NPCCREATEBORNNUM:" + NPCCREATEBORNNUM + ","
        + "NPCCREATEDATE:" + NPCCREATEDATE + ","
        + "Argument:" + Argument + ","
        + "}";
    }
}
}
