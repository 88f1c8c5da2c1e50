/*
 * Loads tech rows from a binary buffer and indexes them by the pair of ID and Level, so one ID can
 * have a row for each level. Get returns null for an unknown pair without logging.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;
using cfg.Skill;

namespace cfg.Skill
{
public class TbTechConfig
{
    private readonly List<TechConfig> _dataList;
    private Dictionary<(int, int),TechConfig> _dataMapUnion;
    
    public TbTechConfig(ByteBuf _buf)
    {
        _dataList = new List<TechConfig>();
        
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            TechConfig _v;
            _v = TechConfig.DeserializeTechConfig(_buf);
            _dataList.Add(_v);
        }
        // The composite map is built in a second pass over the finished list. Rows (5,1) and (5,2)
        // can coexist, but two (5,1) rows make Add throw.
        _dataMapUnion = new Dictionary<(int, int),TechConfig>();
        foreach(var _e in _dataList)
        {
            _dataMapUnion.Add((_e.ID, _e.Level), _e);
        }
    }

    public System.Collections.Generic.List<TechConfig> DataList => _dataList;

    public TechConfig Get(int ID, int Level) => _dataMapUnion.TryGetValue((ID, Level), out var v) ? v : null;

    public void Resolve(Dictionary<string, object> _tables)
    {
        foreach(var v in _dataList)
        {
            v.Resolve(_tables);
        }
    }

    public void TranslateText(Func<string, string, string> translator)
    {
        foreach(var v in _dataList)
        {
            v.TranslateText(translator);
        }
    }
}

}
