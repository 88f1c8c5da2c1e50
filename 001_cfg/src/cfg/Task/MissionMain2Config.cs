/*
 * Reads one record from a byte buffer: ID, Name and Type, in that order. Resolve and TranslateText
 * are empty because the record holds nothing nested. ToString renders ID 1, Name "x" and Type 2 as
 * "{ ID:1,Name:x,Type:2,}", trailing comma included.
 */
namespace cfg.Task
{
    public sealed class MissionMain2Config :  Bright.Config.BeanBase 
    {
		public int ID {get; private set;}
		public string Name {get; private set;}
		public int Type {get; private set;}
		public const int __ID__ = -1665667048;
		public MissionMain2Config(Bright.Serialization.ByteBuf _buf) 
		{
			ID = _buf.ReadInt();
			Name = _buf.ReadString();
			Type = _buf.ReadInt();
		}

		public static MissionMain2Config DeserializeMissionMain2Config(Bright.Serialization.ByteBuf _buf)
		{
			return new cfg.Task.MissionMain2Config(_buf);
		}

		public override int GetTypeId() => __ID__;

		public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
		{
		}

		public void TranslateText(System.Func<string, string, string> translator)
		{
		}

		public override string ToString()
		{
			return "{ "
			+ "ID:" + ID + ","
			+ "Name:" + Name + ","
			+ "Type:" + Type + ","
			+ "}";
		}
	}
}
