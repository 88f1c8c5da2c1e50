extern alias server;
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Google.Protobuf;

/// <summary>
/// The second player of the jobs between two players: a plain protocol client on the game socket, framed
/// as the server stand-in reads it, that logs the second seed account's character in and keeps every message the
/// server sends it. Only one game client runs in a test process, so the other side of a friend request, a team, a
/// trade or a channel message is this one.
/// </summary>
public sealed class PeerClient : IDisposable
{
    public const string Uid = "13800000002-1";

    private readonly TcpClient m_Client = new TcpClient();
    private readonly List<(server::LSSPROTO Id, byte[] Body)> m_Received = new List<(server::LSSPROTO, byte[])>();
    private int m_Seen;

    public PeerClient()
    {
        m_Client.Connect("127.0.0.1", 18090);
        new Thread(Read) { IsBackground = true, Name = "peer" }.Start();
        Send(server::LSSPROTO.LSSPROTO_LOGIN_FUNC, new server::Proto_CS_Login { Cdkey = Uid, Passwd = "123456" });
        WaitFor<server::Proto_SC_Login>(server::LSSPROTO.LSSPROTO_LOGIN_FUNC);
        Send(server::LSSPROTO.LSSPROTO_CHARLOGIN_FUNC, new server::Proto_CS_Charlogin());
        WaitFor<server::Proto_SC_UpdateObj>(server::LSSPROTO.LSSPROTO_UPDATE_OBJ_FUNC);
    }

    public void Send(server::LSSPROTO id, IMessage msg)
    {
        byte[] body = msg.ToByteArray();
        var frame = new byte[12 + body.Length];
        BinaryPrimitives.WriteUInt16LittleEndian(frame, (ushort)body.Length);
        BinaryPrimitives.WriteUInt16LittleEndian(frame.AsSpan(2), (ushort)id);
        BinaryPrimitives.WriteInt64LittleEndian(frame.AsSpan(4), DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
        body.CopyTo(frame, 12);
        m_Client.GetStream().Write(frame, 0, frame.Length);
    }

    /// <summary>The next message of this id (after those a WaitFor already took) that matches, within the seconds.</summary>
    public T WaitFor<T>(server::LSSPROTO id, Func<T, bool> match = null, double seconds = 10) where T : IMessage<T>, new()
    {
        DateTime end = DateTime.UtcNow.AddSeconds(seconds);
        while (DateTime.UtcNow < end)
        {
            lock (m_Received)
            {
                for (int i = m_Seen; i < m_Received.Count; i++)
                {
                    if (m_Received[i].Id != id)
                    {
                        continue;
                    }
                    var msg = new MessageParser<T>(() => new T()).ParseFrom(m_Received[i].Body);
                    if (match == null || match(msg))
                    {
                        m_Seen = i + 1;
                        return msg;
                    }
                }
            }
            Thread.Sleep(20);
        }
        throw new TimeoutException("the peer got no " + id + (match == null ? "" : " that matches"));
    }

    /// <summary>Forgets what came so far: WaitFor looks at what comes next.</summary>
    public void Skip()
    {
        lock (m_Received)
        {
            m_Seen = m_Received.Count;
        }
    }

    /// <summary>The ids received since the last WaitFor or Skip.</summary>
    public List<server::LSSPROTO> Since()
    {
        lock (m_Received)
        {
            return m_Received.Skip(m_Seen).Select(r => r.Id).ToList();
        }
    }

    private void Read()
    {
        var head = new byte[12];
        try
        {
            while (true)
            {
                Fill(head);
                var body = new byte[BinaryPrimitives.ReadUInt16LittleEndian(head)];
                var id = (server::LSSPROTO)BinaryPrimitives.ReadUInt16LittleEndian(head.AsSpan(2));
                Fill(body);
                lock (m_Received)
                {
                    m_Received.Add((id, body));
                }
            }
        }
        catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException || e is InvalidOperationException)
        {
        }
    }

    private void Fill(byte[] buffer)
    {
        for (int read = 0; read < buffer.Length;)
        {
            int n = m_Client.GetStream().Read(buffer, read, buffer.Length - read);
            if (n <= 0)
            {
                throw new System.IO.IOException("closed");
            }
            read += n;
        }
    }

    public void Dispose()
    {
        m_Client.Close();
    }
}
