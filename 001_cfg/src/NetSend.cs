using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;

/// <summary>
/// Writes the game socket's frames on a worker thread, so the main loop never waits on the
/// network. Each frame goes to the stream it was queued for; a frame of a closed socket is dropped.
/// </summary>
public class NetSend
{
    public static readonly NetSend instance = new NetSend();

    private readonly BlockingCollection<KeyValuePair<Stream, byte[]>> m_Frames = new BlockingCollection<KeyValuePair<Stream, byte[]>>();
    private Thread m_Thread;

    /// <summary>
    /// Starts the writer thread once; frames queued before are sent then.
    /// </summary>
    public void StartSend()
    {
        lock (m_Frames)
        {
            if (m_Thread != null)
            {
                return;
            }
            m_Thread = new Thread(Run);
            m_Thread.IsBackground = true;
            m_Thread.Name = "NetSend";
            m_Thread.Start();
        }
    }

    public void Send(Stream stream, byte[] frame)
    {
        m_Frames.Add(new KeyValuePair<Stream, byte[]>(stream, frame));
    }

    private void Run()
    {
        foreach (var frame in m_Frames.GetConsumingEnumerable())
        {
            try
            {
                frame.Key.Write(frame.Value, 0, frame.Value.Length);
            }
            catch (System.Exception)
            {
                // the socket is closed or lost: its reader reports the loss
            }
        }
    }
}
