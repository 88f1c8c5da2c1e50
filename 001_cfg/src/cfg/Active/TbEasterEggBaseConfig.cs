/*
 * Wraps a table that must contain exactly one EasterEggBaseConfig row. The constructor checks the
 * size read from the buffer and deserializes that row. All properties, Resolve and TranslateText
 * simply forward to it.
 */
using System.Collections.Generic;
using Bright.Serialization;


namespace cfg.Active
{

public class TbEasterEggBaseConfig
{
    private readonly EasterEggBaseConfig _data;

    public TbEasterEggBaseConfig(ByteBuf _buf) 
    {
        // Any size other than 1, including 0, throws SerializationException before the row is
        // read.
        if (_buf.ReadSize() != 1) { throw new SerializationException("table mode=one, but size != 1"); }
        _data = EasterEggBaseConfig.DeserializeEasterEggBaseConfig(_buf);
    }

    public List<Award_s> EggCost => _data.EggCost;
    public List<Award_s> EggReward => _data.EggReward;
    public int LastDay => _data.LastDay;
    public List<Award_s> OpenCost => _data.OpenCost;
    /// <summary>
    /// Returns the row's own dictionary; nothing is copied here.
    /// </summary>
    public Dictionary<int,int> FirstDraw => _data.FirstDraw;
    public Dictionary<int,int> FreeDraw => _data.FreeDraw;
    public Dictionary<int,int> ProtectDraw => _data.ProtectDraw;
    public List<int> ProtectArgs => _data.ProtectArgs;

    public void Resolve(Dictionary<string, object> _tables)
    {
        _data.Resolve(_tables);
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
        _data.TranslateText(translator);
    }


}

}
