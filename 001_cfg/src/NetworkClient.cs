using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Google.Protobuf;
using Hotfix.Core;

/// <summary>
/// The game socket: one TCP connection to the game server. A frame is the MsgHeader (12 bytes,
/// little-endian: BufLen = body bytes, Cmd = LSSPROTO id, Timestamp = sender's Unix time in ms)
/// followed by the protobuf body, which EncryptionManager encrypts once logged in for the ids it
/// marks. The socket is read on a worker thread and written by NetSend; connects, messages and drops
/// reach the caller on the main thread, from the frame beat (EventCenter.UpdateBeat).
/// </summary>
public class NetworkClient
{
    public const int HeaderSize = 12;

    public event Action OnConnected;

    public event Action<string> OnError;

    /// <summary>
    /// Raised by a close on purpose that gives its reason (a line switch, a logout).
    /// </summary>
    public event Action<CloseReason> OnClosed;

    /// <summary>
    /// Gets every message: its id and its body.
    /// </summary>
    public Action<short, byte[]> receiveMsg;

    private TcpClient m_Socket;
    private NetworkStream m_Stream;
    private readonly ConcurrentQueue<Action> m_MainThreadActions = new ConcurrentQueue<Action>();
    private MEventHandle m_UpdateHandle;
    // Changed by every Connect and Close, so what an old socket still reports is dropped.
    private int m_Session;

    /// <summary>
    /// True once connected, until the socket is closed or lost.
    /// </summary>
    public bool isConnected { get; private set; }

    public void Connect(string ip, int port, Action<NetOperationResult> callback)
    {
        Close();
        if (m_UpdateHandle == null)
        {
            m_UpdateHandle = SingletonExt<EventCenter>.Instance.UpdateBeat.Add(Update);
        }
        int session = m_Session;
        TcpClient socket = new TcpClient();
        socket.NoDelay = true;
        m_Socket = socket;
        socket.ConnectAsync(ip, port).ContinueWith(task =>
        {
            bool success = task.Status == TaskStatus.RanToCompletion;
            m_MainThreadActions.Enqueue(() => OnConnectDone(session, socket, success, callback));
        });
    }

    public void SendMessageData(short msgId, IMessage msg)
    {
        if (!isConnected)
        {
            Log.Warning($"not connected, {(LSSPROTO)msgId} is not sent");
            return;
        }
        byte[] body = msg == null ? new byte[0] : msg.ToByteArray();
        MsgHeader header = new MsgHeader();
        header.Cmd = (ushort)msgId;
        header.Timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        if (EncryptionManager.IsAuth && EncryptionManager.Instance.IsPacketId(msgId))
        {
            body = EncryptionManager.Instance.Encrypt(msgId, body, header.Timestamp);
        }
        if (body == null || body.Length > ushort.MaxValue)
        {
            Log.Error($"{(LSSPROTO)msgId} is not sent: body too long or not encrypted");
            return;
        }
        header.BufLen = (ushort)body.Length;
        byte[] frame = new byte[HeaderSize + body.Length];
        BinaryPrimitives.WriteUInt16LittleEndian(frame.AsSpan(0), header.BufLen);
        BinaryPrimitives.WriteUInt16LittleEndian(frame.AsSpan(2), header.Cmd);
        BinaryPrimitives.WriteInt64LittleEndian(frame.AsSpan(4), header.Timestamp);
        Buffer.BlockCopy(body, 0, frame, HeaderSize, body.Length);
        NetSend.instance.Send(m_Stream, frame);
    }

    /// <summary>
    /// Closes the socket on purpose: no OnError follows.
    /// </summary>
    public void Close()
    {
        m_Session++;
        isConnected = false;
        m_Stream?.Close();
        m_Socket?.Close();
        m_Stream = null;
        m_Socket = null;
    }

    public void Close(CloseReason reason)
    {
        Close();
        OnClosed?.Invoke(reason);
    }

    /// <summary>
    /// The line-switch dialog's closes: a retry connects to the chosen line again, a reset goes back
    /// to the login.
    /// </summary>
    public void Close(Belteren.Framework.Netcore.CloseReason reason)
    {
        Close(reason == Belteren.Framework.Netcore.CloseReason.ClientReset ? CloseReason.Logout : CloseReason.SwitchRoute);
    }

    private void Update()
    {
        while (m_MainThreadActions.TryDequeue(out Action action))
        {
            // as the engine does with a failing callback: logged, and the next message goes on
            try
            {
                action();
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
            }
        }
    }

    private void OnConnectDone(int session, TcpClient socket, bool success, Action<NetOperationResult> callback)
    {
        if (session != m_Session)
        {
            socket.Close();
            return;
        }
        if (!success)
        {
            Close();
            callback?.Invoke(NetOperationResult.Failed);
            OnError?.Invoke("连接服务器失败");
            return;
        }
        m_Stream = socket.GetStream();
        isConnected = true;
        NetworkStream stream = m_Stream;
        Thread thread = new Thread(() => Receive(session, stream));
        thread.IsBackground = true;
        thread.Name = "NetworkClient";
        thread.Start();
        OnConnected?.Invoke();
        callback?.Invoke(NetOperationResult.Success);
    }

    private void Receive(int session, NetworkStream stream)
    {
        byte[] head = new byte[HeaderSize];
        try
        {
            while (true)
            {
                ReadFull(stream, head);
                MsgHeader header = new MsgHeader();
                header.BufLen = BinaryPrimitives.ReadUInt16LittleEndian(head.AsSpan(0));
                header.Cmd = BinaryPrimitives.ReadUInt16LittleEndian(head.AsSpan(2));
                header.Timestamp = BinaryPrimitives.ReadInt64LittleEndian(head.AsSpan(4));
                byte[] body = new byte[header.BufLen];
                ReadFull(stream, body);
                m_MainThreadActions.Enqueue(() => Dispatch(session, header, body));
            }
        }
        catch (Exception)
        {
            m_MainThreadActions.Enqueue(() => OnLost(session));
        }
    }

    private static void ReadFull(Stream stream, byte[] buffer)
    {
        int read = 0;
        while (read < buffer.Length)
        {
            int n = stream.Read(buffer, read, buffer.Length - read);
            if (n <= 0)
            {
                throw new EndOfStreamException();
            }
            read += n;
        }
    }

    /// <summary>
    /// On the main thread, so the login reply has set EncryptionManager.IsAuth before the next
    /// message is decrypted.
    /// </summary>
    private void Dispatch(int session, MsgHeader header, byte[] body)
    {
        if (session != m_Session)
        {
            return;
        }
        short msgId = (short)header.Cmd;
        if (EncryptionManager.IsAuth && EncryptionManager.Instance.IsPacketId(msgId))
        {
            body = EncryptionManager.Instance.Decrypt(msgId, body, 0, body.Length, header.Timestamp);
            if (body == null)
            {
                return;
            }
        }
        receiveMsg?.Invoke(msgId, body);
    }

    private void OnLost(int session)
    {
        if (session != m_Session)
        {
            return;
        }
        Close();
        OnError?.Invoke("与服务器断开连接");
    }
}
