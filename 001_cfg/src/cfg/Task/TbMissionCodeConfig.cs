/*
 * Loads MissionCodeConfig rows from a byte buffer into a list in read order and a dictionary keyed
 * by Type, not by an ID. Lookups use the dictionary, and Resolve and TranslateText forward to each
 * row in list order. Since each row's own Resolve and TranslateText are empty, these two calls
 * have no effect on the rows.
 */
namespace cfg.Task
{
	public class TbMissionCodeConfig
	{
    	private readonly System.Collections.Generic.Dictionary<int, MissionCodeConfig> _dataMap;
    	private readonly System.Collections.Generic.List<MissionCodeConfig> _dataList;
    	
    	public TbMissionCodeConfig(Bright.Serialization.ByteBuf _buf)
    	{
    		_dataMap = new System.Collections.Generic.Dictionary<int, MissionCodeConfig>();
    		_dataList = new System.Collections.Generic.List<MissionCodeConfig>();
    		
    		// Rows are keyed by Type, so two rows sharing a Type make Dictionary.Add throw
    		// ArgumentException partway through the load. A zero count gives empty collections.
    		for(int n = _buf.ReadSize() ; n > 0  ; --n)
    		{
    			MissionCodeConfig _v;
    			_v = MissionCodeConfig.DeserializeMissionCodeConfig(_buf);
    			_dataList.Add(_v);
    			_dataMap.Add(_v.Type, _v);
    		}
    	}
    
    	public System.Collections.Generic.Dictionary<int, MissionCodeConfig> DataMap => _dataMap;
    	public System.Collections.Generic.List<MissionCodeConfig> DataList => _dataList;
    
    	/// <summary>
    	/// Silent lookup: a missing Type yields null with no log entry.
    	/// </summary>
    	public MissionCodeConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    	/// <summary>
    	/// Get and the indexer behave the same way: on a miss they log the table name and key
    	/// through Log.Error, then return null.
    	/// </summary>
    	public MissionCodeConfig Get(int key)
    	{
    		if (_dataMap.TryGetValue(key, out var v)) return v;
    		Log.Error($"Task.MissionCodeConfig 没有找到这个主键:{key}", false);
    		return null;
    	}

    	public MissionCodeConfig this[int key]
    	{
    		get
    		{
    			if (_dataMap.TryGetValue(key, out var v)) return v;
    			Log.Error($"Task.MissionCodeConfig 没有找到这个主键:{key}", false);
    			return null;
    		}
    	}
    
    	public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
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
