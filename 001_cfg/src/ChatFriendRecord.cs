using SQLite;
/// <summary>
/// One stored row of a friend chat (ChatDBServiceManager): the friend's card (IsCard) or one message, as protobuf
/// bytes; Id is assigned by SQLite on insert.
/// </summary>
public class ChatFriendRecord
{
	[PrimaryKey, AutoIncrement]
	public int Id { get; set; }
	[Indexed]
	public string Owner { get; set; }
	public string Friend { get; set; }
	public bool IsCard { get; set; }
	public byte[] Data { get; set; }
}
