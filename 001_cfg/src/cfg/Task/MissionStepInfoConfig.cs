/*
 * Reads one step record from a byte buffer. The record is made of three integer keys, nine integer
 * lists, job fields, two more lists, two int-to-bool dictionaries, map data and closing scalars.
 * Every read consumes the buffer in sequence, so the constructor's order is the record layout.
 * Resolve and TranslateText reach only the MapPoint_s values in MapIDXY and PathPoint; every other
 * field is a plain number, string or collection of them. ToString prints each field and passes
 * lists and dictionaries through CollectionToString.
 */
namespace cfg.Task
{
    /// <summary>
    /// 任务步骤
    /// </summary>
    public sealed class MissionStepInfoConfig :  Bright.Config.BeanBase 
    {
		public int ID {get; private set;}
		public int TaskID {get; private set;}
		public int StepID {get; private set;}
		/// <summary>
		/// Level and the other List&lt;int&gt; fields are each read as a count followed by that
		/// many ReadInt values. A zero count gives an empty list, never null.
		/// </summary>
		public System.Collections.Generic.List<int> Level {get; private set;}
		public System.Collections.Generic.List<int> ItemList {get; private set;}
		/// <summary>
		/// Each list is read with its own count, and nothing here checks that ItemMin and ItemMax
		/// match ItemList in length.
		/// </summary>
		public System.Collections.Generic.List<int> ItemMin {get; private set;}
		public System.Collections.Generic.List<int> ItemMax {get; private set;}
		public System.Collections.Generic.List<int> PetList {get; private set;}
		public System.Collections.Generic.List<int> PetLevelMin {get; private set;}
		public System.Collections.Generic.List<int> PetLevelMax {get; private set;}
		public System.Collections.Generic.List<int> PetNumMin {get; private set;}
		public System.Collections.Generic.List<int> PetNumMax {get; private set;}
		public int JobAncestry {get; private set;}
		public int NoJobAncestry {get; private set;}
		public string JobName {get; private set;}
		public string NoJobName {get; private set;}
		public System.Collections.Generic.List<int> ItemNotAll {get; private set;}
		public System.Collections.Generic.List<int> ItemHaveAll {get; private set;}
		/// <summary>
		/// EndEvent and NowEvent are read as count-prefixed pairs of an int key and a bool value.
		/// Dictionary.Add throws ArgumentException if the buffer repeats a key within one
		/// dictionary.
		/// </summary>
		public System.Collections.Generic.Dictionary<int, bool> EndEvent {get; private set;}
		public System.Collections.Generic.Dictionary<int, bool> NowEvent {get; private set;}
		public int MapID {get; private set;}
		/// <summary>
		/// MapIDXY is one of the two places Resolve and TranslateText reach; its elements come from
		/// MapPoint_s.DeserializeMapPoint_s.
		/// </summary>
		public System.Collections.Generic.List<MapPoint_s> MapIDXY {get; private set;}
		public string MapName {get; private set;}
		public System.Collections.Generic.List<int> TeamNum {get; private set;}
		public int Gold {get; private set;}
		/// <summary>
		/// 描述
		/// </summary>
		public string Describe {get; private set;}
		public string Hint {get; private set;}
		public int HintType {get; private set;}
		public MapPoint_s PathPoint {get; private set;}
		public int NpcId {get; private set;}
		public const int __ID__ = -1213260161;
		/// <summary>
		/// Each collection block reads a size and caps it with Math.Min against _buf.Size. It then
		/// sizes the collection from that value and reads that many elements. For example, a size
		/// prefix of 1000 with _buf.Size of 40 reads only 40 elements. Dictionaries get capacity n
		/// * 3 / 2, so n = 5 gives 7 after integer division.
		/// </summary>
		public MissionStepInfoConfig(Bright.Serialization.ByteBuf _buf) 
		{
			// ID, TaskID and StepID lead the record; inserting or reordering any read here shifts
			// every field after it.
			ID = _buf.ReadInt();
			TaskID = _buf.ReadInt();
			StepID = _buf.ReadInt();
			{int n = System.Math.Min(_buf.ReadSize(), _buf.Size);Level = new System.Collections.Generic.List<int>(n);for(var i = 0 ; i < n ; i++) { int _e;  _e = _buf.ReadInt(); Level.Add(_e);}}
			{int n = System.Math.Min(_buf.ReadSize(), _buf.Size);ItemList = new System.Collections.Generic.List<int>(n);for(var i = 0 ; i < n ; i++) { int _e;  _e = _buf.ReadInt(); ItemList.Add(_e);}}
			{int n = System.Math.Min(_buf.ReadSize(), _buf.Size);ItemMin = new System.Collections.Generic.List<int>(n);for(var i = 0 ; i < n ; i++) { int _e;  _e = _buf.ReadInt(); ItemMin.Add(_e);}}
			{int n = System.Math.Min(_buf.ReadSize(), _buf.Size);ItemMax = new System.Collections.Generic.List<int>(n);for(var i = 0 ; i < n ; i++) { int _e;  _e = _buf.ReadInt(); ItemMax.Add(_e);}}
			{int n = System.Math.Min(_buf.ReadSize(), _buf.Size);PetList = new System.Collections.Generic.List<int>(n);for(var i = 0 ; i < n ; i++) { int _e;  _e = _buf.ReadInt(); PetList.Add(_e);}}
			{int n = System.Math.Min(_buf.ReadSize(), _buf.Size);PetLevelMin = new System.Collections.Generic.List<int>(n);for(var i = 0 ; i < n ; i++) { int _e;  _e = _buf.ReadInt(); PetLevelMin.Add(_e);}}
			{int n = System.Math.Min(_buf.ReadSize(), _buf.Size);PetLevelMax = new System.Collections.Generic.List<int>(n);for(var i = 0 ; i < n ; i++) { int _e;  _e = _buf.ReadInt(); PetLevelMax.Add(_e);}}
			{int n = System.Math.Min(_buf.ReadSize(), _buf.Size);PetNumMin = new System.Collections.Generic.List<int>(n);for(var i = 0 ; i < n ; i++) { int _e;  _e = _buf.ReadInt(); PetNumMin.Add(_e);}}
			{int n = System.Math.Min(_buf.ReadSize(), _buf.Size);PetNumMax = new System.Collections.Generic.List<int>(n);for(var i = 0 ; i < n ; i++) { int _e;  _e = _buf.ReadInt(); PetNumMax.Add(_e);}}
			// These four job fields sit between the nine leading lists and ItemNotAll, so they are
			// read only after all nine lists are consumed.
			JobAncestry = _buf.ReadInt();
			NoJobAncestry = _buf.ReadInt();
			JobName = _buf.ReadString();
			NoJobName = _buf.ReadString();
			{int n = System.Math.Min(_buf.ReadSize(), _buf.Size);ItemNotAll = new System.Collections.Generic.List<int>(n);for(var i = 0 ; i < n ; i++) { int _e;  _e = _buf.ReadInt(); ItemNotAll.Add(_e);}}
			{int n = System.Math.Min(_buf.ReadSize(), _buf.Size);ItemHaveAll = new System.Collections.Generic.List<int>(n);for(var i = 0 ; i < n ; i++) { int _e;  _e = _buf.ReadInt(); ItemHaveAll.Add(_e);}}
			{int n = System.Math.Min(_buf.ReadSize(), _buf.Size);EndEvent = new System.Collections.Generic.Dictionary<int, bool>(n * 3 / 2);for(var i = 0 ; i < n ; i++) { int _k = _buf.ReadInt();  bool _v = _buf.ReadBool(); EndEvent.Add(_k, _v);}}
			{int n = System.Math.Min(_buf.ReadSize(), _buf.Size);NowEvent = new System.Collections.Generic.Dictionary<int, bool>(n * 3 / 2);for(var i = 0 ; i < n ; i++) { int _k = _buf.ReadInt();  bool _v = _buf.ReadBool(); NowEvent.Add(_k, _v);}}
			// MapID, the MapIDXY list and MapName are consecutive in the buffer. Each point
			// consumes whatever MapPoint_s.DeserializeMapPoint_s reads.
			MapID = _buf.ReadInt();
			{int n = System.Math.Min(_buf.ReadSize(), _buf.Size);MapIDXY = new System.Collections.Generic.List<MapPoint_s>(n);for(var i = 0 ; i < n ; i++) { MapPoint_s _e;  _e = MapPoint_s.DeserializeMapPoint_s(_buf); MapIDXY.Add(_e);}}
			MapName = _buf.ReadString();
			{int n = System.Math.Min(_buf.ReadSize(), _buf.Size);TeamNum = new System.Collections.Generic.List<int>(n);for(var i = 0 ; i < n ; i++) { int _e;  _e = _buf.ReadInt(); TeamNum.Add(_e);}}
			Gold = _buf.ReadInt();
			Describe = _buf.ReadString();
			Hint = _buf.ReadString();
			HintType = _buf.ReadInt();
			// PathPoint is a single point with no count prefix, read just before the final integer
			// NpcId.
			PathPoint = MapPoint_s.DeserializeMapPoint_s(_buf);
			NpcId = _buf.ReadInt();
		}

		public static MissionStepInfoConfig DeserializeMissionStepInfoConfig(Bright.Serialization.ByteBuf _buf)
		{
			return new cfg.Task.MissionStepInfoConfig(_buf);
		}

		public override int GetTypeId() => __ID__;

		/// <summary>
		/// Forwards the table dictionary only to MapIDXY elements and PathPoint. Null elements and
		/// a null PathPoint are skipped by ?..
		/// </summary>
		public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
		{
			foreach(var _e in MapIDXY) { _e?.Resolve(_tables); }
			PathPoint?.Resolve(_tables);
		}

		/// <summary>
		/// Only the MapPoint_s values receive the translator; string fields such as Describe and
		/// Hint are not passed to it here.
		/// </summary>
		public void TranslateText(System.Func<string, string, string> translator)
		{
			foreach(var _e in MapIDXY) { _e?.TranslateText(translator); }
			PathPoint?.TranslateText(translator);
		}

		/// <summary>
		/// A null PathPoint prints as nothing between "PathPoint:" and its comma, because string
		/// concatenation treats null as empty.
		/// </summary>
		public override string ToString()
		{
			return "{ "
			+ "ID:" + ID + ","
			+ "TaskID:" + TaskID + ","
			+ "StepID:" + StepID + ","
			+ "Level:" + Bright.Common.StringUtil.CollectionToString(Level) + ","
			+ "ItemList:" + Bright.Common.StringUtil.CollectionToString(ItemList) + ","
			+ "ItemMin:" + Bright.Common.StringUtil.CollectionToString(ItemMin) + ","
			+ "ItemMax:" + Bright.Common.StringUtil.CollectionToString(ItemMax) + ","
			+ "PetList:" + Bright.Common.StringUtil.CollectionToString(PetList) + ","
			+ "PetLevelMin:" + Bright.Common.StringUtil.CollectionToString(PetLevelMin) + ","
			+ "PetLevelMax:" + Bright.Common.StringUtil.CollectionToString(PetLevelMax) + ","
			+ "PetNumMin:" + Bright.Common.StringUtil.CollectionToString(PetNumMin) + ","
			+ "PetNumMax:" + Bright.Common.StringUtil.CollectionToString(PetNumMax) + ","
			+ "JobAncestry:" + JobAncestry + ","
			+ "NoJobAncestry:" + NoJobAncestry + ","
			+ "JobName:" + JobName + ","
			+ "NoJobName:" + NoJobName + ","
			+ "ItemNotAll:" + Bright.Common.StringUtil.CollectionToString(ItemNotAll) + ","
			+ "ItemHaveAll:" + Bright.Common.StringUtil.CollectionToString(ItemHaveAll) + ","
			+ "EndEvent:" + Bright.Common.StringUtil.CollectionToString(EndEvent) + ","
			+ "NowEvent:" + Bright.Common.StringUtil.CollectionToString(NowEvent) + ","
			+ "MapID:" + MapID + ","
			+ "MapIDXY:" + Bright.Common.StringUtil.CollectionToString(MapIDXY) + ","
			+ "MapName:" + MapName + ","
			+ "TeamNum:" + Bright.Common.StringUtil.CollectionToString(TeamNum) + ","
			+ "Gold:" + Gold + ","
			+ "Describe:" + Describe + ","
			+ "Hint:" + Hint + ","
			+ "HintType:" + HintType + ","
			+ "PathPoint:" + PathPoint + ","
			+ "NpcId:" + NpcId + ","
			+ "}";
		}
	}
}
