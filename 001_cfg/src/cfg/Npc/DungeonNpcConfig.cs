/*
 * Decodes one DungeonNpcConfig row from a Bright binary buffer into properties with private
 * setters, so a row is fixed once built. The constructor consumes twenty-four ints and three
 * strings in a set order, and DeserializeDungeonNpcConfig only forwards to it, giving
 * TbDungeonNpcConfig one call per row. The read sequence and property set match NpcConfig field
 * for field; the two classes differ only in name and type id. ToString prints every field for
 * logs.
 */
namespace cfg.Npc
{
public sealed class DungeonNpcConfig : Bright.Config.BeanBase 
{
    public DungeonNpcConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // Index is the dictionary key in TbDungeonNpcConfig, so it must be unique across the
        // table's buffer or loading stops with an exception.
        Index = _buf.ReadInt();
        Npcid = _buf.ReadInt();
        // Strings are interleaved with ints here, so the reads must follow the writer's order
        // exactly; reading an int where a string was written decodes the wrong bytes and misaligns
        // everything after it.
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
        // Argument is the last read, so the buffer ends up at the first byte of the next row,
        // which the table's counted loop depends on.
        Argument = _buf.ReadString();
    }

    public static DungeonNpcConfig DeserializeDungeonNpcConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new DungeonNpcConfig(_buf);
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
    /// Type id returned by GetTypeId; it differs from NpcConfig's even though the fields match, so
    /// the two classes stay distinguishable at runtime.
    /// </summary>
    public const int __ID__ = 766399382;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// The body is empty, so when TbDungeonNpcConfig.Resolve walks its rows each call returns with
    /// the row unchanged.
    /// </summary>
    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// The body is empty, so the translator is never invoked and NPCFUN, NPCCREATENAME and Argument
    /// keep the text read from the buffer.
    /// </summary>
    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // Each property is written as Name:value followed by a comma, even the last, e.g. "{
        // Index:3,Npcid:7,...,Argument:,}" when Argument is empty; a null string adds nothing.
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
