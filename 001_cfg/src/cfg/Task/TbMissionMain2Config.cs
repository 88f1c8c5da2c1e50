/*
 * Loads MissionMain2Config rows from a byte buffer into a list that keeps read order and a
 * dictionary keyed by ID. Both collections hold the same row objects. Lookups use the dictionary,
 * and Resolve and TranslateText forward to each row; for these rows both calls do nothing.
 */
namespace cfg.Task
{
	public class TbMissionMain2Config
	{
    	private readonly System.Collections.Generic.Dictionary<int, MissionMain2Config> _dataMap;
    	private readonly System.Collections.Generic.List<MissionMain2Config> _dataList;
    	
    	public TbMissionMain2Config(Bright.Serialization.ByteBuf _buf)
    	{
    		_dataMap = new System.Collections.Generic.Dictionary<int, MissionMain2Config>();
    		_dataList = new System.Collections.Generic.List<MissionMain2Config>();
    		
    		// Reads a row count, then that many rows. A count of zero leaves both collections
    		// empty, and a duplicate ID makes Dictionary.Add throw ArgumentException.
    		for(int n = _buf.ReadSize() ; n > 0  ; --n)
    		{
    			MissionMain2Config _v;
    			_v = MissionMain2Config.DeserializeMissionMain2Config(_buf);
    			_dataList.Add(_v);
    			_dataMap.Add(_v.ID, _v);
    		}
    	}
    
    	public System.Collections.Generic.Dictionary<int, MissionMain2Config> DataMap => _dataMap;
    	public System.Collections.Generic.List<MissionMain2Config> DataList => _dataList;
    
    	/// <summary>
    	/// Missing keys give null here with no logging.
    	/// </summary>
    	public MissionMain2Config GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    	/// <summary>
    	/// Get and the indexer differ from GetOrDefault only in calling Log.Error with the table
    	/// name and key before returning null.
    	/// </summary>
    	public MissionMain2Config Get(int key)
    	{
    		if (_dataMap.TryGetValue(key, out var v)) return v;
    		Log.Error($"Task.MissionMain2Config 没有找到这个主键:{key}", false);
    		return null;
    	}

    	public MissionMain2Config this[int key]
    	{
    		get
    		{
    			if (_dataMap.TryGetValue(key, out var v)) return v;
    			Log.Error($"Task.MissionMain2Config 没有找到这个主键:{key}", false);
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
