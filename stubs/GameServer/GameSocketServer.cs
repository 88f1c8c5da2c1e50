// Game server stand-in: the game socket's listener on 127.0.0.1; one GameSession a connection.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public class GameSocketServer
    {
        private readonly TcpListener m_Listener;
        private readonly World m_World;
        private readonly List<GameSession> m_Sessions = new List<GameSession>();

        public GameSocketServer(int port, World world)
        {
            m_Listener = new TcpListener(IPAddress.Loopback, port);
            m_World = world;
        }

        public void Start()
        {
            m_Listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client;
                    try
                    {
                        client = m_Listener.AcceptTcpClient();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    var session = new GameSession(client, m_World);
                    lock (m_Sessions)
                    {
                        m_Sessions.Add(session);
                    }
                    new Thread(() =>
                    {
                        session.Run();
                        lock (m_Sessions)
                        {
                            m_Sessions.Remove(session);
                        }
                    }) { IsBackground = true, Name = "session" }.Start();
                }
            }) { IsBackground = true, Name = "game" }.Start();
        }

        /// <summary>Stops listening and drops every connection (the client takes its disconnect path).</summary>
        public void Stop()
        {
            m_Listener.Stop();
            lock (m_Sessions)
            {
                foreach (GameSession session in m_Sessions)
                {
                    session.Close();
                }
            }
        }
    }
}
