using System.Collections.Generic;
using System.IO;
using Google.Protobuf;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Records the battle messages of the last battle and plays them back round by round; saves and
/// loads a record, lists the battle records reported for checking (by date, player and time) and
/// sends the repair request with the record of the broken battle.
/// </summary>
public class BattleRelpayManager : Manager<BattleRelpayManager>
{
    private const string CHECKED_KEY = "CheckedBattleBug";
    private const float ROUND_STEP_SECONDS = 1f;

    /// <summary>
    /// File of the saved record, relative to the project folder.
    /// </summary>
    public string m_BattleDataTempFile = "BattleData/battle.bytes";

    /// <summary>
    /// The message that started the recorded battle; null when nothing is recorded.
    /// </summary>
    public byte[] createBattleInfo;

    /// <summary>
    /// 1 when the record reaches the end of the battle, 0 when it stops before.
    /// </summary>
    public int isBattleEnd;

    public bool rePlayBattle;
    public bool isPlaying;

    /// <summary>
    /// Seconds until the next replay step is allowed.
    /// </summary>
    public float countDown;

    public List<string> m_AllDate = new List<string>();
    public List<string> m_AllPlayerName = new List<string>();
    public List<string> m_AllFile = new List<string>();
    public List<string> m_CheckedFileList = new List<string>();

    private readonly List<byte[]> m_Rounds = new List<byte[]>();
    private int m_CurRound;
    private MEventHandle m_UpdateHandle;

    private static string BugRoot
    {
        get { return Path.Combine(Application.persistentDataPath, "BattleBug"); }
    }

    protected override void OnInit()
    {
        base.OnInit();
        string saved = PlayerPrefs.GetString(CHECKED_KEY, "");
        if (!string.IsNullOrEmpty(saved))
        {
            m_CheckedFileList = JsonConvert.DeserializeObject<List<string>>(saved) ?? new List<string>();
        }
        if (Directory.Exists(BugRoot))
        {
            foreach (string dir in Directory.GetDirectories(BugRoot))
            {
                m_AllDate.Add(Path.GetFileName(dir));
            }
            m_AllDate.Sort();
        }
        m_UpdateHandle = SingletonExt<EventCenter>.Instance.UpdateBeat.Add(OnUpdate);
    }

    protected override void OnDisConnect()
    {
    }

    protected override void OnDestroy()
    {
        SingletonExt<EventCenter>.Instance.UpdateBeat.Remove(m_UpdateHandle);
        m_UpdateHandle = null;
        m_Rounds.Clear();
        createBattleInfo = null;
    }

    private void OnUpdate()
    {
        if (countDown > 0)
        {
            countDown -= Time.deltaTime;
            if (countDown <= 0)
            {
                countDown = 0;
                isPlaying = false;
            }
        }
    }

    /// <summary>
    /// Keeps a battle message from the server: a start begins a new record.
    /// </summary>
    internal void Record(byte[] data)
    {
        if (rePlayBattle)
        {
            return;
        }
        Proto_SC_Battle msg = NetManager.ReadMsg<Proto_SC_Battle>(data);
        if (msg.Type == "开始")
        {
            createBattleInfo = data;
            m_Rounds.Clear();
            isBattleEnd = 0;
            return;
        }
        if (createBattleInfo == null)
        {
            return;
        }
        m_Rounds.Add(data);
        if (msg.Type == "结束")
        {
            isBattleEnd = 1;
        }
    }

    /// <summary>
    /// Plays step round of the record: 0 is the start, then the recorded messages in order; past
    /// the last one the replay ends.
    /// </summary>
    public void NextRound(int round)
    {
        if (createBattleInfo == null)
        {
            return;
        }
        if (round < 0)
        {
            round = 0;
        }
        if (round > m_Rounds.Count)
        {
            rePlayBattle = false;
            Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.FORCE_EXIT, null);
            return;
        }
        m_CurRound = round;
        isPlaying = true;
        countDown = ROUND_STEP_SECONDS;
        Manager<BattleManager>.Instance.PlayBattleData(round == 0 ? createBattleInfo : m_Rounds[round - 1]);
        Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.REPLAY_NEXT_ACTION, round);
    }

    public void PlayNextRound()
    {
        NextRound(m_CurRound + 1);
    }

    public void PlayPreviousRound()
    {
        NextRound(m_CurRound - 1);
    }

    /// <summary>
    /// Writes the record to m_BattleDataTempFile under the project folder; false when there is none.
    /// </summary>
    public bool SaveBattleData()
    {
        if (createBattleInfo == null)
        {
            Manager<NotifyManager>.Instance.Tip("没有战斗数据");
            return false;
        }
        string path = Path.Combine(Path.GetDirectoryName(Application.dataPath), m_BattleDataTempFile);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, Serialize());
        return true;
    }

    /// <summary>
    /// Reads a record from path, by default the saved m_BattleDataTempFile.
    /// </summary>
    public void LoadBattleData(string path = null)
    {
        if (string.IsNullOrEmpty(path))
        {
            path = Path.Combine(Path.GetDirectoryName(Application.dataPath), m_BattleDataTempFile);
        }
        if (!File.Exists(path))
        {
            Manager<NotifyManager>.Instance.Tip("没有战斗数据");
            return;
        }
        using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
        {
            isBattleEnd = reader.ReadInt32();
            int count = reader.ReadInt32();
            m_Rounds.Clear();
            createBattleInfo = reader.ReadBytes(reader.ReadInt32());
            for (int i = 1; i < count; i++)
            {
                m_Rounds.Add(reader.ReadBytes(reader.ReadInt32()));
            }
        }
    }

    /// <summary>
    /// Fills m_AllPlayerName with the players that reported battles on date.
    /// </summary>
    public void GetAllPlay(string date)
    {
        m_AllPlayerName.Clear();
        string dir = Path.Combine(BugRoot, date);
        if (Directory.Exists(dir))
        {
            foreach (string player in Directory.GetDirectories(dir))
            {
                m_AllPlayerName.Add(Path.GetFileName(player));
            }
        }
    }

    /// <summary>
    /// Fills m_AllFile with the record files of player name on the date at dateIndex, each under a
    /// folder named by its time (HHMMSS).
    /// </summary>
    public void GetAllFileByPlayer(int dateIndex, string name)
    {
        m_AllFile.Clear();
        string dir = Path.Combine(BugRoot, m_AllDate[dateIndex], name);
        if (Directory.Exists(dir))
        {
            foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
            {
                m_AllFile.Add(file.Replace('\\', '/'));
            }
        }
    }

    /// <summary>
    /// Marks the file at index of m_AllFile as checked.
    /// </summary>
    public void SaveCheckedFileName(int index)
    {
        string name = Path.GetFileName(m_AllFile[index]);
        if (!m_CheckedFileList.Contains(name))
        {
            m_CheckedFileList.Add(name);
            PlayerPrefs.SetString(CHECKED_KEY, JsonConvert.SerializeObject(m_CheckedFileList));
        }
    }

    /// <summary>
    /// Asks the server to repair the character's broken battle; its reply ends the battle and
    /// sends the record.
    /// </summary>
    public void RepareBattle()
    {
        Proto_CS_RepairBattle proto = new Proto_CS_RepairBattle();
        proto.Type = "战斗修复";
        proto.KUid = PlayerDataHolder.MainPlayerUid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_REPAIRBATTLE_FUNC, proto);
    }

    /// <summary>
    /// Sends the record of the battle to the server for checking.
    /// </summary>
    public void SendBattleData()
    {
        if (createBattleInfo == null)
        {
            return;
        }
        Proto_CS_RepairBattle proto = new Proto_CS_RepairBattle();
        proto.Type = "战斗数据";
        proto.Data = ByteString.CopyFrom(Serialize());
        proto.KUid = PlayerDataHolder.MainPlayerUid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_REPAIRBATTLE_FUNC, proto);
    }

    /// <summary>
    /// isBattleEnd, the message count, then each message with its length.
    /// </summary>
    private byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(isBattleEnd);
                writer.Write(m_Rounds.Count + 1);
                writer.Write(createBattleInfo.Length);
                writer.Write(createBattleInfo);
                foreach (byte[] round in m_Rounds)
                {
                    writer.Write(round.Length);
                    writer.Write(round);
                }
            }
            return stream.ToArray();
        }
    }
}
