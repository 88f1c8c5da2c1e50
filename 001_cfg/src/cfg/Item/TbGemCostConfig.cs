/*
 * Loads GemCostConfig rows from a ByteBuf into a list in read order and into a dictionary, then
 * serves keyed lookups and forwards Resolve and TranslateText to every row.
 */
namespace cfg.Item {
using System.Collections.Generic;
using Bright.Serialization;
using System;

public class TbGemCostConfig
{
	private readonly System.Collections.Generic.Dictionary<int, GemCostConfig> _dataMap;
	private readonly System.Collections.Generic.List<GemCostConfig> _dataList;
	
	public TbGemCostConfig(ByteBuf _buf)
	{
		_dataMap = new System.Collections.Generic.Dictionary<int, GemCostConfig>();
		_dataList = new System.Collections.Generic.List<GemCostConfig>();
		
		for(int n = _buf.ReadSize() ; n > 0 ; --n)
		{
			cfg.Item.GemCostConfig _v;
			_v = cfg.Item.GemCostConfig.DeserializeGemCostConfig(_buf);
			_dataList.Add(_v);
			// Unlike the Id-keyed tables, rows here are keyed by Lv. Get, GetOrDefault and the
			// indexer therefore take a level value, and two rows with the same Lv make
			// Dictionary.Add throw during loading.
			_dataMap.Add(_v.Lv, _v);
		}
	}

	public System.Collections.Generic.Dictionary<int, GemCostConfig> DataMap => _dataMap;
	public System.Collections.Generic.List<GemCostConfig> DataList => _dataList;

	public GemCostConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
	public GemCostConfig Get(int key)
	{
		if (_dataMap.TryGetValue(key, out var v))
			return v;
		// The logged message names the key, but the call still returns null, so callers must check
		// the result.
		Log.Error(string.Format("Item.GemCostConfig 没有找到这个主键:{0}", key), false);
		return null;
	}
	public GemCostConfig this[int key] => Get(key);

    public  void Resolve(Dictionary<string, object> _tables)
    {
        foreach(var v in _dataList)
        {
            v.Resolve(_tables);
        }
    }

    public void TranslateText(System.Func<string, string, string> translator)    
    {
        foreach(var v in _dataList)
        {
            v.TranslateText(translator);
        }
    }
}

}
