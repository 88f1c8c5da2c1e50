// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Item
{
public sealed class GemBaseConfig :  Bright.Config.BeanBase 
{
    public GemBaseConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // The read order is int OpenLevel, string OpenLevelTip, then ints Bsxl and Bssj. This
        // sequence must match the serialized row.
        OpenLevel = _buf.ReadInt();
        OpenLevelTip = _buf.ReadString();
        Bsxl = _buf.ReadInt();
        Bssj = _buf.ReadInt();
    }

    public static GemBaseConfig DeserializeGemBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new GemBaseConfig(_buf);
    }

    public int OpenLevel { get; private set; }
    public string OpenLevelTip { get; private set; }
    public int Bsxl { get; private set; }
    public int Bssj { get; private set; }

    /// <summary>
    /// Returned by GetTypeId.
    /// </summary>
    public const int __ID__ = 1645493329;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// The body is empty, so OpenLevelTip is left as it was read.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// For example, "{ OpenLevel:10,OpenLevelTip:text,Bsxl:1,Bssj:2,}".
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "OpenLevel:" + OpenLevel + ","
        + "OpenLevelTip:" + OpenLevelTip + ","
        + "Bsxl:" + Bsxl + ","
        + "Bssj:" + Bssj + ","
        + "}";
    }
}

}
