/*
 * Loads a keyed table of EquipForceAttrPoolConfig rows from a ByteBuf, keeping them in stream
 * order in a list and by Id in a dictionary. Lookups go through the dictionary, while Resolve and
 * TranslateText walk the list and forward to each row.
 */
namespace cfg.Item {
using System.Collections.Generic;
using Bright.Serialization;
using System;

public class TbEquipForceAttrPoolConfig
{
	private readonly System.Collections.Generic.Dictionary<int, EquipForceAttrPoolConfig> _dataMap;
	private readonly System.Collections.Generic.List<EquipForceAttrPoolConfig> _dataList;
	
	public TbEquipForceAttrPoolConfig(ByteBuf _buf)
	{
		_dataMap = new System.Collections.Generic.Dictionary<int, EquipForceAttrPoolConfig>();
		_dataList = new System.Collections.Generic.List<EquipForceAttrPoolConfig>();
		
		// The count prefix drives the loop. Each row is appended to the list and then keyed by Id,
		// and Dictionary.Add throws on a repeated Id, so a duplicate stops loading. A count of
		// zero or less leaves both collections empty.
		for(int n = _buf.ReadSize() ; n > 0 ; --n)
		{
			cfg.Item.EquipForceAttrPoolConfig _v;
			_v = cfg.Item.EquipForceAttrPoolConfig.DeserializeEquipForceAttrPoolConfig(_buf);
			_dataList.Add(_v);
			_dataMap.Add(_v.Id, _v);
		}
	}

	public System.Collections.Generic.Dictionary<int, EquipForceAttrPoolConfig> DataMap => _dataMap;
	public System.Collections.Generic.List<EquipForceAttrPoolConfig> DataList => _dataList;

	public EquipForceAttrPoolConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
	public EquipForceAttrPoolConfig Get(int key)
	{
		if (_dataMap.TryGetValue(key, out var v))
			return v;
		Log.Error(string.Format("Item.EquipForceAttrPoolConfig 没有找到这个主键:{0}", key), false);
		return null;
	}
	public EquipForceAttrPoolConfig this[int key] => Get(key);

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
