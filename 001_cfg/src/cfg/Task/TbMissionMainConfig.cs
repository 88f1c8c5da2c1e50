/*
 * Loads MissionMainConfig rows from a byte buffer into a list in read order and a dictionary keyed
 * by Type. Each Type must therefore be unique. Lookups take a Type value, and Resolve and
 * TranslateText forward to each row in list order, though the rows' own versions are empty.
 */
namespace cfg.Task
{
	public class TbMissionMainConfig
	{
    	private readonly System.Collections.Generic.Dictionary<int, MissionMainConfig> _dataMap;
    	private readonly System.Collections.Generic.List<MissionMainConfig> _dataList;
    	
    	public TbMissionMainConfig(Bright.Serialization.ByteBuf _buf)
    	{
    		_dataMap = new System.Collections.Generic.Dictionary<int, MissionMainConfig>();
    		_dataList = new System.Collections.Generic.List<MissionMainConfig>();
    		
    		// Reads a row count, then that many rows. A repeated Type makes Dictionary.Add throw
    		// ArgumentException, and a count of zero leaves both collections empty.
    		for(int n = _buf.ReadSize() ; n > 0  ; --n)
    		{
    			MissionMainConfig _v;
    			_v = MissionMainConfig.DeserializeMissionMainConfig(_buf);
    			_dataList.Add(_v);
    			_dataMap.Add(_v.Type, _v);
    		}
    	}
    
    	public System.Collections.Generic.Dictionary<int, MissionMainConfig> DataMap => _dataMap;
    	public System.Collections.Generic.List<MissionMainConfig> DataList => _dataList;
    
    	/// <summary>
    	/// Missing Type values return null without a log entry.
    	/// </summary>
    	public MissionMainConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    	/// <summary>
    	/// On a miss, Get and the indexer log the table name and key through Log.Error and return
    	/// null, so the result still needs a null check.
    	/// </summary>
    	public MissionMainConfig Get(int key)
    	{
    		if (_dataMap.TryGetValue(key, out var v)) return v;
    		Log.Error($"Task.MissionMainConfig 没有找到这个主键:{key}", false);
    		return null;
    	}

    	public MissionMainConfig this[int key]
    	{
    		get
    		{
    			if (_dataMap.TryGetValue(key, out var v)) return v;
    			Log.Error($"Task.MissionMainConfig 没有找到这个主键:{key}", false);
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
