/*
 * Loads MissionInfoConfig rows from a byte buffer into a list in read order and a dictionary keyed
 * by ID. Resolve walks the list so each row can forward the table dictionary to its AwardID
 * elements, and TranslateText does the same with the translator.
 */
namespace cfg.Task
{
	public class TbMissionInfoConfig
	{
    	private readonly System.Collections.Generic.Dictionary<int, MissionInfoConfig> _dataMap;
    	private readonly System.Collections.Generic.List<MissionInfoConfig> _dataList;
    	
    	public TbMissionInfoConfig(Bright.Serialization.ByteBuf _buf)
    	{
    		_dataMap = new System.Collections.Generic.Dictionary<int, MissionInfoConfig>();
    		_dataList = new System.Collections.Generic.List<MissionInfoConfig>();
    		
    		// Each pass deserializes one full row, including its AwardID list, before the next row
    		// begins. A repeated ID makes Dictionary.Add throw ArgumentException, and a zero count
    		// leaves both collections empty.
    		for(int n = _buf.ReadSize() ; n > 0  ; --n)
    		{
    			MissionInfoConfig _v;
    			_v = MissionInfoConfig.DeserializeMissionInfoConfig(_buf);
    			_dataList.Add(_v);
    			_dataMap.Add(_v.ID, _v);
    		}
    	}
    
    	public System.Collections.Generic.Dictionary<int, MissionInfoConfig> DataMap => _dataMap;
    	public System.Collections.Generic.List<MissionInfoConfig> DataList => _dataList;
    
    	/// <summary>
    	/// Returns null on a missing ID and does not log.
    	/// </summary>
    	public MissionInfoConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    	/// <summary>
    	/// On a miss, Get and the indexer both log the table name and ID through Log.Error and
    	/// return null instead of throwing.
    	/// </summary>
    	public MissionInfoConfig Get(int key)
    	{
    		if (_dataMap.TryGetValue(key, out var v)) return v;
    		Log.Error($"Task.MissionInfoConfig 没有找到这个主键:{key}", false);
    		return null;
    	}

    	public MissionInfoConfig this[int key]
    	{
    		get
    		{
    			if (_dataMap.TryGetValue(key, out var v)) return v;
    			Log.Error($"Task.MissionInfoConfig 没有找到这个主键:{key}", false);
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
