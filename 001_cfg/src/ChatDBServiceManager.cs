using System.Collections.Generic;
using Google.Protobuf;
using SQLite;

/// <summary>
/// Local store of each character's friend chats, kept in SQLite (FileUtil.TempPath + "ChatFriend.db"): for each
/// friend a row with the friend's card, then a row a message from old to new.
/// </summary>
public class ChatDBServiceManager : Manager<ChatDBServiceManager>
{
    private readonly string m_DBPath = FileUtil.TempPath + "ChatFriend.db";

    /// <summary>
    /// Replaces the saved friend chats of character uid with those ChatManager holds now.
    /// </summary>
    public void SaveChatFriendByUid(string uid)
    {
        using (SQLiteConnection db = OpenDB())
        {
            db.RunInTransaction(() =>
            {
                db.Execute("delete from ChatFriendRecord where Owner = ?", uid ?? "");
                foreach (KeyValuePair<string, FriendInfo> pair in Manager<ChatManager>.Instance.GetFriendMessageByUid(uid))
                {
                    Proto_PlayerInfo player = pair.Value.player ?? new Proto_PlayerInfo { Uid = pair.Key };
                    db.Insert(new ChatFriendRecord { Owner = uid ?? "", Friend = pair.Key, IsCard = true, Data = player.ToByteArray() });
                    foreach (ChatMessageInfo info in pair.Value.FriendMessage.GetAllItemsFromOldToNew())
                    {
                        if (info?.talk != null)
                        {
                            db.Insert(new ChatFriendRecord { Owner = uid ?? "", Friend = pair.Key, Data = info.talk.ToByteArray() });
                        }
                    }
                }
            });
        }
    }

    /// <summary>
    /// Drops the saved chat of character uid with one friend.
    /// </summary>
    public void ClearFriendMessages(string uid, string friendUid)
    {
        using (SQLiteConnection db = OpenDB())
        {
            db.Execute("delete from ChatFriendRecord where Owner = ? and Friend = ?", uid ?? "", friendUid ?? "");
        }
    }

    /// <summary>
    /// The saved friend chats of character uid into chats, by the friend's uid.
    /// </summary>
    public void LoadChatFriendByUid(string uid, Dictionary<string, FriendInfo> chats)
    {
        using (SQLiteConnection db = OpenDB())
        {
            foreach (ChatFriendRecord row in db.Query<ChatFriendRecord>("select * from ChatFriendRecord where Owner = ? order by Id", uid ?? ""))
            {
                if (!chats.TryGetValue(row.Friend, out FriendInfo friend))
                {
                    friend = new FriendInfo();
                    chats[row.Friend] = friend;
                }
                if (row.IsCard)
                {
                    friend.player = Proto_PlayerInfo.Parser.ParseFrom(row.Data);
                }
                else
                {
                    friend.FriendMessage.Add(new ChatMessageInfo { talk = Proto_SC_TalkEx.Parser.ParseFrom(row.Data) });
                }
            }
        }
    }

    private SQLiteConnection OpenDB()
    {
        var db = new SQLiteConnection(m_DBPath, SQLiteOpenFlags.Create | SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.FullMutex, false);
        db.CreateTable<ChatFriendRecord>();
        return db;
    }
}
