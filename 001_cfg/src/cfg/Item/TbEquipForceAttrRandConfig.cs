/*
 * Holds every EquipForceAttrRandConfig row read from a ByteBuf, once in a list that keeps stream
 * order and once in a dictionary keyed by Id. The constructor fills both, the lookup members read
 * the dictionary, and Resolve and TranslateText iterate the list.
 */
namespace cfg.Item {
using System.Collections.Generic;
using Bright.Serialization;
using System;

public class TbEquipForceAttrRandConfig
{
	private readonly System.Collections.Generic.Dictionary<int, EquipForceAttrRandConfig> _dataMap;
	private readonly System.Collections.Generic.List<EquipForceAttrRandConfig> _dataList;
	
	public TbEquipForceAttrRandConfig(ByteBuf _buf)
	{
		_dataMap = new System.Collections.Generic.Dictionary<int, EquipForceAttrRandConfig>();
		_dataList = new System.Collections.Generic.List<EquipForceAttrRandConfig>();
		
		for(int n = _buf.ReadSize() ; n > 0 ; --n)
		{
			cfg.Item.EquipForceAttrRandConfig _v;
			_v = cfg.Item.EquipForceAttrRandConfig.DeserializeEquipForceAttrRandConfig(_buf);
			_dataList.Add(_v);
			_dataMap.Add(_v.Id, _v);
		}
	}

	public System.Collections.Generic.Dictionary<int, EquipForceAttrRandConfig> DataMap => _dataMap;
	public System.Collections.Generic.List<EquipForceAttrRandConfig> DataList => _dataList;

	public EquipForceAttrRandConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
	/// <summary>
	/// A missing key returns null here just as in GetOrDefault, but Get also writes an error to Log
	/// naming the key. The indexer calls Get, so table[key] logs too.
	/// </summary>
	public EquipForceAttrRandConfig Get(int key)
	{
		if (_dataMap.TryGetValue(key, out var v))
			return v;
		Log.Error(string.Format("Item.EquipForceAttrRandConfig 没有找到这个主键:{0}", key), false);
		return null;
	}
	public EquipForceAttrRandConfig this[int key] => Get(key);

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
