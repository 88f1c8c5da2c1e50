/*
 * Reads one record from a byte buffer: an integer Id, then a string Name, so the buffer must hold
 * them in that order. Resolve and TranslateText are empty. ToString with Id 2 and Name "a" gives
 * "{ Id:2,Name:a,}", trailing comma included.
 */
namespace cfg.Title
{
    ///<summary>
    ///称号名字
    ///</summary>
    public sealed class TitleNameConfig :  Bright.Config.BeanBase 
    {
		///<summary>
		///编号
		///</summary>
		public int Id {get; private set;}
		///<summary>
		///名字
		///</summary>
		public string Name {get; private set;}
		public const int __ID__ = -55189937;
		public TitleNameConfig(Bright.Serialization.ByteBuf _buf) 
		{
			Id = _buf.ReadInt();
			Name = _buf.ReadString();
		}

		public static TitleNameConfig DeserializeTitleNameConfig(Bright.Serialization.ByteBuf _buf)
		{
			return new cfg.Title.TitleNameConfig(_buf);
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
			+ "Id:" + Id + ","
			+ "Name:" + Name + ","
			+ "}";
		}
	}
}
