/*
 * Runs a client WebSocket on a background task and moves traffic between it and the game loop
 * through concurrent queues. Init stores the address, callbacks and parser and registers Update on
 * UpdateBeat, so it must come before Connect. Connect starts Run, which opens the socket, starts
 * SendLoop and reads messages until the socket closes. Incoming text and the final disconnection
 * are queued as actions that Update runs on the game loop.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UnityEngine;

namespace Customer
{
    /// <summary>
    /// The customer-service chat socket: sends queued JSON requests {"class","action","data"} and
    /// hands every received text frame, parsed into (event, object), to the handler on the game loop.
    /// </summary>
    public class WebSocketClient
    {
        private Uri m_Uri;
        private Action<string, object> m_OnMessage;
        private Action m_OnDisconnection;
        private Func<string, (string, object)> m_Parse;
        private ClientWebSocket m_Socket;
        private CancellationTokenSource m_Cancel;
        private MEventHandle m_UpdateHandle;
        /// <summary>
        /// Serialized requests, filled on the caller's thread and taken one per signal by SendLoop.
        /// </summary>
        private readonly ConcurrentQueue<string> m_SendQueue = new ConcurrentQueue<string>();
        private readonly ConcurrentQueue<Action> m_LoopActions = new ConcurrentQueue<Action>();
        /// <summary>
        /// Starts at zero and is released once per enqueued request, so its count tracks how many
        /// strings SendLoop may still dequeue.
        /// </summary>
        private readonly SemaphoreSlim m_SendSignal = new SemaphoreSlim(0);

        public void Init(Uri uri, Action<string, object> onMessage, Action onDisconnection, Func<string, (string, object)> parse)
        {
            m_Uri = uri;
            m_OnMessage = onMessage;
            m_OnDisconnection = onDisconnection;
            m_Parse = parse;
            m_UpdateHandle = SingletonExt<EventCenter>.Instance.UpdateBeat.Add(Update);
        }

        public void Connect()
        {
            m_Cancel = new CancellationTokenSource();
            m_Socket = new ClientWebSocket();
            // The socket and token are copied into locals so Run keeps using this attempt's
            // instances even if Destroy later disposes the socket and sets the field to null.
            ClientWebSocket socket = m_Socket;
            CancellationToken token = m_Cancel.Token;
            Task.Run(() => Run(socket, token));
        }

        public bool IsActive()
        {
            return m_Socket != null && m_Socket.State == WebSocketState.Open;
        }

        /// <summary>
        /// Requests wait in the queue until the socket is open.
        /// </summary>
        public void QueueMessage(string controller, string action, Dictionary<string, object> data)
        {
            var request = new Dictionary<string, object> { { "class", controller }, { "action", action }, { "data", data } };
            m_SendQueue.Enqueue(JsonConvert.SerializeObject(request));
            m_SendSignal.Release();
        }

        public void Destroy()
        {
            m_Cancel?.Cancel();
            m_Socket?.Dispose();
            m_Socket = null;
            SingletonExt<EventCenter>.Instance.UpdateBeat.Remove(m_UpdateHandle);
            m_UpdateHandle = null;
            m_OnMessage = null;
            m_OnDisconnection = null;
        }

        private void Update()
        {
            while (m_LoopActions.TryDequeue(out Action action))
            {
                action();
            }
        }

        private async Task Run(ClientWebSocket socket, CancellationToken token)
        {
            try
            {
                await socket.ConnectAsync(m_Uri, token);
                _ = SendLoop(socket, token);
                // A message larger than the 8192-byte buffer arrives over several receives, which
                // the stream gathers; a 20000-byte message comes as 8192, 8192 and 3616 bytes
                // before EndOfMessage.
                byte[] buffer = new byte[8192];
                MemoryStream frame = new MemoryStream();
                while (socket.State == WebSocketState.Open)
                {
                    WebSocketReceiveResult result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), token);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        break;
                    }
                    frame.Write(buffer, 0, result.Count);
                    if (result.EndOfMessage)
                    {
                        // Decoding only the complete message keeps a multibyte UTF-8 character
                        // that straddles two receives intact. SetLength(0) then empties the stream
                        // for the next message.
                        string text = Encoding.UTF8.GetString(frame.ToArray());
                        frame.SetLength(0);
                        m_LoopActions.Enqueue(() => Dispatch(text));
                    }
                }
            }
            catch (Exception e) when (e is WebSocketException || e is OperationCanceledException || e is ObjectDisposedException)
            {
                Debug.LogWarning("客服连接断开: " + e.Message);
            }
            // Reached after a Close frame, when the socket stops being Open, or after one of the
            // caught exceptions. The null check covers a callback cleared by Destroy.
            m_LoopActions.Enqueue(() => m_OnDisconnection?.Invoke());
        }

        private async Task SendLoop(ClientWebSocket socket, CancellationToken token)
        {
            try
            {
                while (socket.State == WebSocketState.Open)
                {
                    // Each wait consumes one release from QueueMessage. A cancelled token throws
                    // OperationCanceledException here, which ends the loop through the catch.
                    await m_SendSignal.WaitAsync(token);
                    if (m_SendQueue.TryDequeue(out string text))
                    {
                        byte[] bytes = Encoding.UTF8.GetBytes(text);
                        await socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, token);
                    }
                }
            }
            catch (Exception e) when (e is WebSocketException || e is OperationCanceledException || e is ObjectDisposedException)
            {
                Debug.LogWarning("客服消息发送失败: " + e.Message);
            }
        }

        private void Dispatch(string text)
        {
            (string ev, object root) = m_Parse(text);
            // Text whose parsed event is null or empty is dropped without calling the handler.
            if (!string.IsNullOrEmpty(ev))
            {
                m_OnMessage?.Invoke(ev, root);
            }
        }
    }
}
