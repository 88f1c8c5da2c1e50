/*
 * Reads one record from a byte buffer: eleven scalar fields, then a list of Award_s, in the order
 * they are declared. Resolve passes the shared table dictionary to each list element, and
 * TranslateText passes the translator to each. Both skip null elements. ToString prints every
 * field and formats the list through CollectionToString.
 */
namespace cfg.Task
{
    public sealed class MissionInfoConfig :  Bright.Config.BeanBase 
    {
		public int ID {get; private set;}
		public string Name {get; private set;}
		public int Group {get; private set;}
		public int Type {get; private set;}
		public int Type2 {get; private set;}
		public int Sort {get; private set;}
		public string StartConditionMemo {get; private set;}
		public string Memo {get; private set;}
		public string StartCondition {get; private set;}
		public string EndCondition {get; private set;}
		public int RestartId {get; private set;}
		public System.Collections.Generic.List<Award_s> AwardID {get; private set;}
		public const int __ID__ = 715605011;
		/// <summary>
		/// The buffer carries no field tags, so the order of these reads is the record layout;
		/// moving one shifts every later field. The list at the end reads a count, caps it with
		/// Math.Min against _buf.Size, and then deserializes that many Award_s. For example, a
		/// count of 3 with Size 100 yields three elements, and a count of 0 yields an empty list
		/// rather than null.
		/// </summary>
		public MissionInfoConfig(Bright.Serialization.ByteBuf _buf) 
		{
			ID = _buf.ReadInt();
			Name = _buf.ReadString();
			Group = _buf.ReadInt();
			Type = _buf.ReadInt();
			Type2 = _buf.ReadInt();
			Sort = _buf.ReadInt();
			StartConditionMemo = _buf.ReadString();
			Memo = _buf.ReadString();
			StartCondition = _buf.ReadString();
			EndCondition = _buf.ReadString();
			RestartId = _buf.ReadInt();
			{int n = System.Math.Min(_buf.ReadSize(), _buf.Size);AwardID = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); AwardID.Add(_e);}}
		}

		public static MissionInfoConfig DeserializeMissionInfoConfig(Bright.Serialization.ByteBuf _buf)
		{
			return new cfg.Task.MissionInfoConfig(_buf);
		}

		public override int GetTypeId() => __ID__;

		public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
		{
			// The constructor always assigns AwardID, so within this class the foreach has a list
			// to walk. The ?. skips any null element.
			foreach(var _e in AwardID) { _e?.Resolve(_tables); }
		}

		public void TranslateText(System.Func<string, string, string> translator)
		{
			foreach(var _e in AwardID) { _e?.TranslateText(translator); }
		}

		public override string ToString()
		{
			return "{ "
			+ "ID:" + ID + ","
			+ "Name:" + Name + ","
			+ "Group:" + Group + ","
			+ "Type:" + Type + ","
			+ "Type2:" + Type2 + ","
			+ "Sort:" + Sort + ","
			+ "StartConditionMemo:" + StartConditionMemo + ","
			+ "Memo:" + Memo + ","
			+ "StartCondition:" + StartCondition + ","
			+ "EndCondition:" + EndCondition + ","
			+ "RestartId:" + RestartId + ","
			+ "AwardID:" + Bright.Common.StringUtil.CollectionToString(AwardID) + ","
			+ "}";
		}
	}
}
