/*
 * Loads a table of MissionCheckConfig rows from a byte buffer. The rows are kept in read order in
 * a list and keyed by ID in a dictionary that shares the same objects. Lookups go through the
 * dictionary, while Resolve and TranslateText walk the list and forward to each row.
 */
namespace cfg.Task
{
	public class TbMissionCheckConfig
	{
		private readonly System.Collections.Generic.Dictionary<int, MissionCheckConfig> _dataMap;
		private readonly System.Collections.Generic.List<MissionCheckConfig> _dataList;
		
		public TbMissionCheckConfig(Bright.Serialization.ByteBuf _buf)
		{
			_dataMap = new System.Collections.Generic.Dictionary<int, MissionCheckConfig>();
			_dataList = new System.Collections.Generic.List<MissionCheckConfig>();
			
			// Reads a row count and then that many rows. A count of zero leaves both collections
			// empty. A repeated ID makes Dictionary.Add throw ArgumentException, which ends the
			// load after the row has already been added to the list.
			for(int n = _buf.ReadSize() ; n > 0  ; --n)
			{
				MissionCheckConfig _v;
				_v = MissionCheckConfig.DeserializeMissionCheckConfig(_buf);
				_dataList.Add(_v);
				_dataMap.Add(_v.ID, _v);
			}
		}

		public System.Collections.Generic.Dictionary<int, MissionCheckConfig> DataMap => _dataMap;
		public System.Collections.Generic.List<MissionCheckConfig> DataList => _dataList;

		/// <summary>
		/// Returns null on a missing key without logging, unlike Get and the indexer.
		/// </summary>
		public MissionCheckConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

		/// <summary>
		/// On a miss, Get calls Log.Error with the table name and key and then returns null, so
		/// callers still need a null check.
		/// </summary>
		public MissionCheckConfig Get(int key)
		{
			if (_dataMap.TryGetValue(key, out var v)) return v;
			Log.Error($"Task.MissionCheckConfig 没有找到这个主键:{key}", false);
			return null;
		}

		public MissionCheckConfig this[int key]
		{
			get
			{
				if (_dataMap.TryGetValue(key, out var v)) return v;
				Log.Error($"Task.MissionCheckConfig 没有找到这个主键:{key}", false);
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
