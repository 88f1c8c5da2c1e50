/*
 * Keeps a shared SQLite table of the player uids that are online in each client window, and
 * reports that table to the server from time to time. OnUpdate adds up frame time. Every 30
 * seconds it opens a new connection, inserts or updates this window's row, deletes rows older than
 * 60 seconds of server time, and closes the connection. Every 180 seconds it reads the rows that
 * are still fresh and sends them through NetManager as one client-limit message. Both timers pause
 * while NetManager's kick flag is set.
 */
using Hotfix.Core;
using LZ4;
using SQLite;
using System.Collections.Generic;
using System.Linq;

public class MultiClientManager : Manager<MultiClientManager>
{
    /// <summary>
    /// Each Window value, the primary key, has one row, so Update replaces this window's row. Uid1
    /// to Uid5 hold team slots 0 to 4. UpdateTime is the server time of the last write and drives
    /// the 60-second freshness rule. LoginTime is sent to the server as Time.
    /// </summary>
    protected class MultiClientData
    {
        [PrimaryKey]
        public string Window { get; set; }
        public string Uid1 { get; set; }
        public string Uid2 { get; set; }
        public string Uid3 { get; set; }
        public string Uid4 { get; set; }
        public string Uid5 { get; set; }
        public int UpdateTime { get; set; }
        public int LoginTime { get; set; }
    }

    private MEventHandle updateHandle;
    /// <summary>
    /// Seconds counted toward the 30-second table write; m_SendTime counts toward the 180-second
    /// send.
    /// </summary>
    private float m_TimeUpdateData;
    private float m_SendTime;
    private int updateTime = 30;
    private string m_DBPath;
    private SQLiteConnection m_DBConnection;
    private string m_WidnowHandle;
    private int m_LoginTime;
    /// <summary>
    /// OpenDB sets this on every cycle; the insert, update, clean and existence checks all return
    /// early when it is false.
    /// </summary>
    private bool m_CanWrite;

    protected override void OnDisConnect()
    {
    }

    protected override void OnDestroy()
    {
        SingletonExt<EventCenter>.Instance.UpdateBeat.Remove(updateHandle);
        updateHandle = null;
        m_TimeUpdateData = 0;
        m_WidnowHandle = "";
        m_SendTime = 0;
    }

    private void OnUpdate()
    {
        //掉线状态下不计时
        if (Manager<NetManager>.Instance.IsKickFlag)
            return;

        m_TimeUpdateData += Timer.deltaTime;
        m_SendTime += Timer.deltaTime;

        // Open, upsert, clean, close must stay in this order, because every check and write uses
        // m_DBConnection, which only exists between OpenDB and CloseDB.
        if (m_TimeUpdateData >= 30)
        {
            OpenDB();
            if (!CheckSelfExist())
                InsertData();
            else
                UpdateData();
            CleanDeadData();
            m_TimeUpdateData = 0;
            CloseDB();
        }

        if (m_SendTime >= 180)
        {
            m_SendTime = 0;
            OpenDB();
            SendToServer();
            CloseDB();
        }
    }

    private void OpenDB()
    {
        m_DBConnection = new SQLiteConnection(m_DBPath, SQLiteOpenFlags.Create | SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.FullMutex, false);
        try
        {
            // CreateTable adds the table if it is missing. If it throws an SQLiteException,
            // m_CanWrite turns false and this cycle's writes are skipped, but CloseDB still
            // disposes the connection.
            m_DBConnection.CreateTable<MultiClientData>();
            m_CanWrite = true;
        }
        catch (SQLite.SQLiteException)
        {
            m_CanWrite = false;
            updateTime++;
        }
    }

    private void CloseDB()
    {
        m_DBConnection?.Dispose();
        m_DBConnection = null;
    }

    private void InsertData()
    {
        if (!m_CanWrite)
            return;

        MultiClientData info = CreateData();
        m_DBConnection.Insert(info);
    }

    private void UpdateData()
    {
        if (!m_CanWrite)
            return;

        MultiClientData info = CreateData();
        m_DBConnection.Update(info);
    }

    private void CleanDeadData()
    {
        if (!m_CanWrite)
            return;

        // Example: with server time 1000, rows whose UpdateTime is below 940 are deleted,
        // whichever window wrote them.
        string sql = "delete from MultiClientData where UpdateTime < ?";
        //数据超过60秒丢弃
        m_DBConnection.Execute(sql, TimeManager.GetServerTime() - 60);
    }

    private bool CheckSelfExist()
    {
        if (!m_CanWrite)
            return false;
        // When the table can't be written this returns false, so OnUpdate calls InsertData, which
        // also returns at once.
        string sql = "select count(*) from MultiClientData where Window == ?";
        return m_DBConnection.ExecuteScalar<int>(sql, m_WidnowHandle) > 0;
    }

    private MultiClientData CreateData()
    {
        MultiClientData info = new MultiClientData();
        info.Window = m_WidnowHandle;
        if (Manager<TeamManager>.Instance.MultiInfo != null)
        {
            // The player's index picks the slot, not the order of online players. Players [A
            // online, B offline, C online] give Uid1 = A, Uid2 = null, Uid3 = C. A player with an
            // empty uid or with Online below 1 leaves the slot null, and indexes past 4 match no
            // case and are dropped.
            for (int i = 0; i < Manager<TeamManager>.Instance.MultiInfo.Players.Count; i++)
            {
                Proto_PlayerInfo playerInfo = Manager<TeamManager>.Instance.MultiInfo.Players[i];
                if (!string.IsNullOrEmpty(playerInfo.Uid))
                {
                    if (playerInfo.Online >= 1)
                    {
                        switch (i)
                        {
                            case 0:
                                info.Uid1 = playerInfo.Uid;
                                break;
                            case 1:
                                info.Uid2 = playerInfo.Uid;
                                break;
                            case 2:
                                info.Uid3 = playerInfo.Uid;
                                break;
                            case 3:
                                info.Uid4 = playerInfo.Uid;
                                break;
                            case 4:
                                info.Uid5 = playerInfo.Uid;
                                break;
                        }
                    }
                }

            }
        }
        info.LoginTime = m_LoginTime;
        info.UpdateTime = TimeManager.GetServerTime();
        return info;
    }

    private void SendToServer()
    {
        // Uses the same 60-second cutoff as CleanDeadData. Each fresh row becomes one entry that
        // lists its non-empty uids in slot order; if there are no fresh rows, nothing is sent.
        string sql = "select * from MultiClientData where UpdateTime >= ?";
        List<MultiClientData> dataInfos = m_DBConnection.Query<MultiClientData>(sql, TimeManager.GetServerTime() - 60);
        if (dataInfos.Count > 0)
        {
            Proto_CS_ClientLimit proto_ClientLimit = new Proto_CS_ClientLimit();
            for (int i = 0; i < dataInfos.Count; i++)
            {
                Proto_ClientLimit info = new Proto_ClientLimit();
                if (!string.IsNullOrEmpty(dataInfos[i].Uid1))
                    info.Players.Add(dataInfos[i].Uid1);
                if (!string.IsNullOrEmpty(dataInfos[i].Uid2))
                    info.Players.Add(dataInfos[i].Uid2);
                if (!string.IsNullOrEmpty(dataInfos[i].Uid3))
                    info.Players.Add(dataInfos[i].Uid3);
                if (!string.IsNullOrEmpty(dataInfos[i].Uid4))
                    info.Players.Add(dataInfos[i].Uid4);
                if (!string.IsNullOrEmpty(dataInfos[i].Uid5))
                    info.Players.Add(dataInfos[i].Uid5);
                info.Time = dataInfos[i].LoginTime;
                proto_ClientLimit.List.Add(info);
            }
            Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_CLIENTLIMIT_FUNC, proto_ClientLimit);
        }
    }
}
