/*
 * Reads one record of three integers from a byte buffer: Id, then LeftWidth, then RightWidth, in
 * that order. Resolve and TranslateText are empty because nothing nested needs linking or
 * translation. ToString renders Id 1 with widths 10 and 12 as "{
 * Id:1,LeftWidth:10,RightWidth:12,}".
 */
namespace cfg.Title
{
    ///<summary>
    ///标题背景框宽度
    ///</summary>
    public sealed class TitleBackgroundWidthConfig :  Bright.Config.BeanBase 
    {
		public int Id {get; private set;}
		///<summary>
		///左侧宽度
		///</summary>
		public int LeftWidth {get; private set;}
		///<summary>
		///右侧宽度
		///</summary>
		public int RightWidth {get; private set;}
		public const int __ID__ = -1145898824;
		public TitleBackgroundWidthConfig(Bright.Serialization.ByteBuf _buf) 
		{
			Id = _buf.ReadInt();
			LeftWidth = _buf.ReadInt();
			RightWidth = _buf.ReadInt();
		}

		public static TitleBackgroundWidthConfig DeserializeTitleBackgroundWidthConfig(Bright.Serialization.ByteBuf _buf)
		{
			return new cfg.Title.TitleBackgroundWidthConfig(_buf);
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
			+ "LeftWidth:" + LeftWidth + ","
			+ "RightWidth:" + RightWidth + ","
			+ "}";
		}
	}
}
