/*
 * Reads one record holding a single integer Index from a byte buffer. Resolve and TranslateText
 * are empty, and ToString gives "{ Index:7,}" for Index 7. The static factory simply calls the
 * constructor.
 */
namespace cfg.Title
{
    ///<summary>
    ///称谓
    ///</summary>
    public sealed class TitleConfig :  Bright.Config.BeanBase 
    {
		///<summary>
		///编号
		///</summary>
		public int Index {get; private set;}
		public const int __ID__ = -539988764;
		public TitleConfig(Bright.Serialization.ByteBuf _buf) 
		{
			Index = _buf.ReadInt();
		}

		public static TitleConfig DeserializeTitleConfig(Bright.Serialization.ByteBuf _buf)
		{
			return new cfg.Title.TitleConfig(_buf);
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
			+ "Index:" + Index + ","
			+ "}";
		}
	}
}
