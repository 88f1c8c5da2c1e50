/*
 * Reads one record made of a single integer ID from a byte buffer. The static factory only calls
 * the constructor. Resolve and TranslateText are empty because the record holds no nested values,
 * and ToString renders ID 5 as "{ ID:5,}".
 */
namespace cfg.Task
{
    public sealed class MissionCheckConfig :  Bright.Config.BeanBase 
    {
		public int ID {get; private set;}
		public const int __ID__ = 2035258439;
		public MissionCheckConfig(Bright.Serialization.ByteBuf _buf) 
		{
			ID = _buf.ReadInt();
		}

		public static MissionCheckConfig DeserializeMissionCheckConfig(Bright.Serialization.ByteBuf _buf)
		{
			return new cfg.Task.MissionCheckConfig(_buf);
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
			+ "}";
		}
	}
}
