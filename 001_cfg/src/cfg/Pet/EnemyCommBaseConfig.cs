// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Pet
{
public sealed class EnemyCommBaseConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads 28 values strictly in sequence: an int, a string, then 26 ints. The buffer holds no
    /// field names or tags, so each assignment must keep its position. Inserting, removing or
    /// reordering one read shifts every later value into the wrong property, or makes a string read
    /// start at an int.
    /// </summary>
    public EnemyCommBaseConfig(Bright.Serialization.ByteBuf _buf) 
    {
        ETTEMPNO = _buf.ReadInt();
        // The only string in the row, read between ETTEMPNO and ETRARE; this is the one place
        // where the read type changes.
        ETNAME = _buf.ReadString();
        // From here to the end of the constructor, every value is an int, read one after another.
        ETRARE = _buf.ReadInt();
        ETTRIBE = _buf.ReadInt();
        ETALBUMNO = _buf.ReadInt();
        ETALBUMCANPETFLG = _buf.ReadInt();
        ETIMGNUMBER = _buf.ReadInt();
        ETGET = _buf.ReadInt();
        ETSLOT = _buf.ReadInt();
        ETBASEVITAL = _buf.ReadInt();
        ETBASESTR = _buf.ReadInt();
        ETBASETGH = _buf.ReadInt();
        ETBASEQUICK = _buf.ReadInt();
        ETBASEMAGIC = _buf.ReadInt();
        ETEARTHAT = _buf.ReadInt();
        ETWATERAT = _buf.ReadInt();
        ETFIREAT = _buf.ReadInt();
        ETWINDAT = _buf.ReadInt();
        ETCRITICAL = _buf.ReadInt();
        ETCOUNTER = _buf.ReadInt();
        ETHITRATE = _buf.ReadInt();
        ETAVOIDRATE = _buf.ReadInt();
        ETPOISON = _buf.ReadInt();
        ETSLEEP = _buf.ReadInt();
        ETSTONE = _buf.ReadInt();
        ETDRUNK = _buf.ReadInt();
        ETCONFUSION = _buf.ReadInt();
        ETAMNESIA = _buf.ReadInt();
    }

    /// <summary>
    /// Factory used by table loaders; it forwards to the constructor, which consumes this row's
    /// bytes and leaves the buffer at the start of the next row.
    /// </summary>
    public static EnemyCommBaseConfig DeserializeEnemyCommBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new EnemyCommBaseConfig(_buf);
    }

    /// <summary>
    /// Every property has a private setter that is assigned only in the constructor, so a row does
    /// not change after it is read.
    /// </summary>
    public int ETTEMPNO { get; private set; }
    /// <summary>
    /// Holds whatever ReadString returned; ToString concatenates it as is, and string concatenation
    /// would print a null here as nothing.
    /// </summary>
    public string ETNAME { get; private set; }
    public int ETRARE { get; private set; }
    public int ETTRIBE { get; private set; }
    public int ETALBUMNO { get; private set; }
    public int ETALBUMCANPETFLG { get; private set; }
    public int ETIMGNUMBER { get; private set; }
    public int ETGET { get; private set; }
    public int ETSLOT { get; private set; }
    public int ETBASEVITAL { get; private set; }
    public int ETBASESTR { get; private set; }
    public int ETBASETGH { get; private set; }
    public int ETBASEQUICK { get; private set; }
    public int ETBASEMAGIC { get; private set; }
    public int ETEARTHAT { get; private set; }
    public int ETWATERAT { get; private set; }
    public int ETFIREAT { get; private set; }
    public int ETWINDAT { get; private set; }
    public int ETCRITICAL { get; private set; }
    public int ETCOUNTER { get; private set; }
    public int ETHITRATE { get; private set; }
    public int ETAVOIDRATE { get; private set; }
    public int ETPOISON { get; private set; }
    public int ETSLEEP { get; private set; }
    public int ETSTONE { get; private set; }
    public int ETDRUNK { get; private set; }
    public int ETCONFUSION { get; private set; }
    public int ETAMNESIA { get; private set; }

    public const int __ID__ = -1877237714;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// Does nothing, so any argument, including null, is accepted and the row is left as it was
    /// read.
    /// </summary>
    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// ETNAME is left as read; the translator is never called.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // Lists all 28 fields in the order they are read, each written as Name:value plus a comma.
        // A row that starts 1, "A" begins "{ ETTEMPNO:1,ETNAME:A,", and the final field also ends
        // with a comma before the closing brace.
        return "{ "
        + "ETTEMPNO:" + ETTEMPNO + ","
        + "ETNAME:" + ETNAME + ","
        + "ETRARE:" + ETRARE + ","
        + "ETTRIBE:" + ETTRIBE + ","
        + "ETALBUMNO:" + ETALBUMNO + ","
        + "ETALBUMCANPETFLG:" + ETALBUMCANPETFLG + ","
        + "ETIMGNUMBER:" + ETIMGNUMBER + ","
        + "ETGET:" + ETGET + ","
        + "ETSLOT:" + ETSLOT + ","
        + "ETBASEVITAL:" + ETBASEVITAL + ","
        + "ETBASESTR:" + ETBASESTR + ","
        + "ETBASETGH:" + ETBASETGH + ","
        + "ETBASEQUICK:" + ETBASEQUICK + ","
        + "ETBASEMAGIC:" + ETBASEMAGIC + ","
        + "ETEARTHAT:" + ETEARTHAT + ","
        + "ETWATERAT:" + ETWATERAT + ","
        + "ETFIREAT:" + ETFIREAT + ","
        + "ETWINDAT:" + ETWINDAT + ","
        + "ETCRITICAL:" + ETCRITICAL + ","
        + "ETCOUNTER:" + ETCOUNTER + ","
        + "ETHITRATE:" + ETHITRATE + ","
        + "ETAVOIDRATE:" + ETAVOIDRATE + ","
        + "ETPOISON:" + ETPOISON + ","
        + "ETSLEEP:" + ETSLEEP + ","
        + "ETSTONE:" + ETSTONE + ","
        + "ETDRUNK:" + ETDRUNK + ","
        + "ETCONFUSION:" + ETCONFUSION + ","
        + "ETAMNESIA:" + ETAMNESIA + ","
        + "}";
    }
}

}
