using System;
using System.Collections.Generic;
using System.IO;
using Google.Protobuf;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Local store of each character's friend chats: one file a character under the persistent data
/// folder, a list a friend (the friend's card first, then the messages from old to new).
/// </summary>
public class ChatDBServiceManager : Manager<ChatDBServiceManager>
{
    /// <summary>
    /// Replaces the saved friend chats of character uid with those ChatManager holds now.
    /// </summary>
    public void SaveChatFriendByUid(string uid)
    {
        Dictionary<string, List<string>> saved = new Dictionary<string, List<string>>();
        foreach (KeyValuePair<string, FriendInfo> pair in Manager<ChatManager>.Instance.GetFriendMessageByUid(uid))
        {
            List<string> lines = new List<string>();
            lines.Add(ToText(pair.Value.player ?? new Proto_PlayerInfo { Uid = pair.Key }));
            foreach (ChatMessageInfo info in pair.Value.FriendMessage.GetAllItemsFromOldToNew())
            {
                if (info?.talk != null)
                {
                    lines.Add(ToText(info.talk));
                }
            }
            saved[pair.Key] = lines;
        }
        Write(uid, saved);
    }

    /// <summary>
    /// Drops the saved chat of character uid with one friend.
    /// </summary>
    public void ClearFriendMessages(string uid, string friendUid)
    {
        Dictionary<string, List<string>> saved = Read(uid);
        if (saved.Remove(friendUid ?? ""))
        {
            Write(uid, saved);
        }
    }

    private static string ToText(IMessage message)
    {
        return Convert.ToBase64String(message.ToByteArray());
    }

    private static string GetPath(string uid)
    {
        return Path.Combine(Application.persistentDataPath, "chat", (uid ?? "") + ".json");
    }

    private static Dictionary<string, List<string>> Read(string uid)
    {
        string path = GetPath(uid);
        if (!File.Exists(path))
        {
            return new Dictionary<string, List<string>>();
        }
        return JsonConvert.DeserializeObject<Dictionary<string, List<string>>>(File.ReadAllText(path)) ?? new Dictionary<string, List<string>>();
    }

    private static void Write(string uid, Dictionary<string, List<string>> saved)
    {
        string path = GetPath(uid);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, JsonConvert.SerializeObject(saved));
    }
}
