/*
 * Reads one record from a byte buffer: an integer Type, then a string Code. Resolve and
 * TranslateText are empty because nothing nested needs linking or text replacement. ToString keeps
 * a trailing comma, so Type 3 with Code "A1" prints "{ Type:3,Code:A1,}".
 */
namespace cfg.Task
{
    public sealed class MissionCodeConfig :  Bright.Config.BeanBase 
    {
		public int Type {get; private set;}
		public string Code {get; private set;}
		public const int __ID__ = 611475986;
		public MissionCodeConfig(Bright.Serialization.ByteBuf _buf) 
		{
			// The buffer is read strictly in sequence, so swapping these two reads would misread
			// both fields.
			Type = _buf.ReadInt();
			Code = _buf.ReadString();
		}

		public static MissionCodeConfig DeserializeMissionCodeConfig(Bright.Serialization.ByteBuf _buf)
		{
			return new cfg.Task.MissionCodeConfig(_buf);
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
			+ "Type:" + Type + ","
			+ "Code:" + Code + ","
			+ "}";
		}
	}
}
