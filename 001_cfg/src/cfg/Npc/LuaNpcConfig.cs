/*
 * Decodes one LuaNpcConfig row from a Bright binary buffer, reading nine ints and two strings in a
 * fixed order into properties with private setters. TbLuaNpcConfig calls the static factory once
 * per row and keys the result by Index; ToString prints every field for logs.
 */
namespace cfg.Npc
{
public sealed class LuaNpcConfig : Bright.Config.BeanBase 
{
    public LuaNpcConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // The buffer is read front to back, so this sequence is the binary layout; swapping Mod
        // with an int read would decode the wrong bytes.
        Index = _buf.ReadInt();
        Mod = _buf.ReadString();
        Npcid = _buf.ReadInt();
        Idx = _buf.ReadInt();
        Name = _buf.ReadString();
        Image = _buf.ReadInt();
        Mapid = _buf.ReadInt();
        Floor = _buf.ReadInt();
        X = _buf.ReadInt();
        Y = _buf.ReadInt();
        Dir = _buf.ReadInt();
    }

    public static LuaNpcConfig DeserializeLuaNpcConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new LuaNpcConfig(_buf);
    }

    public int Index { get; private set; }
    public string Mod { get; private set; }
    public int Npcid { get; private set; }
    public int Idx { get; private set; }
    public string Name { get; private set; }
    public int Image { get; private set; }
    public int Mapid { get; private set; }
    public int Floor { get; private set; }
    public int X { get; private set; }
    public int Y { get; private set; }
    public int Dir { get; private set; }
    /// <summary>
    /// Type id returned by GetTypeId; it differs from every other config class's id here.
    /// </summary>
    public const int __ID__ = -1327386984;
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
        + "Index:" + Index + ","
        + "Mod:" + Mod + ","
        + "Npcid:" + Npcid + ","
        + "Idx:" + Idx + ","
        + "Name:" + Name + ","
        + "Image:" + Image + ","
        + "Mapid:" + Mapid + ","
        + "Floor:" + Floor + ","
        + "X:" + X + ","
        + "Y:" + Y + ","
        + "Dir:" + Dir + ","
        + "}";
    }
}
}
