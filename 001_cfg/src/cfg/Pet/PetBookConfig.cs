// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Pet
{
public sealed class PetBookConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads int Id, strings Desc and From, then ints MapId, X and Y. The buffer has no field tags,
    /// so moving a string read among the int reads would misparse every later value.
    /// </summary>
    public PetBookConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Desc = _buf.ReadString();
        From = _buf.ReadString();
        MapId = _buf.ReadInt();
        X = _buf.ReadInt();
        Y = _buf.ReadInt();
    }

    public static PetBookConfig DeserializePetBookConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new PetBookConfig(_buf);
    }

    public int Id { get; private set; }
    public string Desc { get; private set; }
    public string From { get; private set; }
    public int MapId { get; private set; }
    /// <summary>
    /// X and Y are stored exactly as read; no range is checked here.
    /// </summary>
    public int X { get; private set; }
    public int Y { get; private set; }

    public const int __ID__ = -1441475535;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// Desc and From keep their loaded text; the translator is never used.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Id 2, Desc "d", From "f", MapId 5, X 10 and Y 20 print "{
    /// Id:2,Desc:d,From:f,MapId:5,X:10,Y:20,}".
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "Desc:" + Desc + ","
        + "From:" + From + ","
        + "MapId:" + MapId + ","
        + "X:" + X + ","
        + "Y:" + Y + ","
        + "}";
    }
}

}
