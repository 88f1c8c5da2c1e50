/*
 * Builds a table of EquipForceLimitConfig rows from a ByteBuf, holding each row in a list in read
 * order and in a dictionary by Id. Lookups use the dictionary, and the Resolve and TranslateText
 * passes use the list.
 */
namespace cfg.Item {
using System.Collections.Generic;
using Bright.Serialization;
using System;

public class TbEquipForceLimitConfig
{
	private readonly System.Collections.Generic.Dictionary<int, EquipForceLimitConfig> _dataMap;
	private readonly System.Collections.Generic.List<EquipForceLimitConfig> _dataList;
	
	public TbEquipForceLimitConfig(ByteBuf _buf)
	{
		_dataMap = new System.Collections.Generic.Dictionary<int, EquipForceLimitConfig>();
		_dataList = new System.Collections.Generic.List<EquipForceLimitConfig>();
		
		for(int n = _buf.ReadSize() ; n > 0 ; --n)
		{
			cfg.Item.EquipForceLimitConfig _v;
			_v = cfg.Item.EquipForceLimitConfig.DeserializeEquipForceLimitConfig(_buf);
			_dataList.Add(_v);
			_dataMap.Add(_v.Id, _v);
		}
	}

	public System.Collections.Generic.Dictionary<int, EquipForceLimitConfig> DataMap => _dataMap;
	public System.Collections.Generic.List<EquipForceLimitConfig> DataList => _dataList;

	/// <summary>
	/// Returns null for an absent key without logging, whereas Get and the indexer log the miss;
	/// for a present key all three return the same row.
	/// </summary>
	public EquipForceLimitConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
	public EquipForceLimitConfig Get(int key)
	{
		if (_dataMap.TryGetValue(key, out var v))
			return v;
		Log.Error(string.Format("Item.EquipForceLimitConfig 没有找到这个主键:{0}", key), false);
		return null;
	}
	public EquipForceLimitConfig this[int key] => Get(key);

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
