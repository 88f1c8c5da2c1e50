/*
 * Maps one row of a SQLite table; Id is an auto-incremented primary key and each other property is
 * a plain column.
 */
using SQLite;
public class CustomChat{
	[PrimaryKey, AutoIncrement]
	public int Id { get; set; }
	public string PlayerAcount { get; set; }
	public string CustomID { get; set; }
	public int Sender { get; set; }
	public string Content { get; set; }
	public string SendTime { get; set; }
	public int MsgType { get; set; }
	public int isLook { get; set; }
}
