// Game server stand-in: the customer-service chat (SupportManager) — its socket's events at /support/ws,
// image upload at /support/addons/fastim/index/uploadimg and the uploaded images at /support/uploads/NAME.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    public partial class HttpServer
    {
        /// <summary>Messages of a session's history page.</summary>
        private const int SupportPageSize = 10;

        /// <summary>Images sent in the chat, by file name.</summary>
        private readonly ConcurrentDictionary<string, byte[]> m_SupportImages = new ConcurrentDictionary<string, byte[]>();

        private void Support(HttpListenerContext context, string path)
        {
            HttpListenerRequest request = context.Request;
            HttpListenerResponse response = context.Response;
            if (path == "/support/ws" && request.IsWebSocketRequest)
            {
                SupportSocket(context.AcceptWebSocketAsync(null).GetAwaiter().GetResult().WebSocket);
                return;
            }
            byte[] bytes;
            if (request.HttpMethod == "POST" && path == "/support/addons/fastim/index/uploadimg")
            {
                var body = new MemoryStream();
                request.InputStream.CopyTo(body);
                string reply = SupportUpload(body.ToArray(), request.ContentType ?? "", request.Url.GetLeftPart(UriPartial.Authority));
                Console.WriteLine("support upload -> " + reply);
                bytes = Encoding.UTF8.GetBytes(reply);
                response.ContentType = "application/json; charset=utf-8";
            }
            else if (request.HttpMethod != "GET" || !path.StartsWith("/support/uploads/") || !m_SupportImages.TryGetValue(path.Substring(17), out bytes))
            {
                response.StatusCode = 404;
                Console.WriteLine($"http {request.HttpMethod} {path} 404");
                return;
            }
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Multipart form (id, session_id, file): the image is kept and its address given back with the message id.
        /// </summary>
        private string SupportUpload(byte[] body, string contentType, string host)
        {
            int at = contentType.IndexOf("boundary=", StringComparison.Ordinal);
            var fields = new Dictionary<string, string>();
            string fileName = null;
            if (at >= 0)
            {
                // Latin-1 keeps every byte as one char, so the file's bytes come back as they were.
                string text = Encoding.Latin1.GetString(body);
                foreach (string part in text.Split("--" + contentType.Substring(at + 9)))
                {
                    int head = part.IndexOf("\n\n", StringComparison.Ordinal);
                    int crlf = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                    if (crlf >= 0 && (head < 0 || crlf < head))
                    {
                        head = crlf + 2;
                    }
                    string name = Between(part, "name=\"", "\"");
                    if (head < 0 || name == null)
                    {
                        continue;
                    }
                    string value = part.Substring(head + 2);
                    value = value.EndsWith("\r\n") ? value.Substring(0, value.Length - 2) : value.EndsWith("\n") ? value.Substring(0, value.Length - 1) : value;
                    fields[name] = value;
                    if (name == "file")
                    {
                        fileName = Path.GetFileName(Between(part, "filename=\"", "\"") ?? "");
                    }
                }
            }
            if (!fields.TryGetValue("file", out string file) || file.Length == 0 || string.IsNullOrEmpty(fileName) || !fields.ContainsKey("id"))
            {
                return JsonSerializer.Serialize(new Dictionary<string, object> { ["code"] = 0, ["msg"] = "上传失败" });
            }
            string id = fields["id"].Trim();
            string stored = id + "_" + fileName;
            m_SupportImages[stored] = Encoding.Latin1.GetBytes(file);
            return JsonSerializer.Serialize(new Dictionary<string, object>
            {
                ["code"] = 1,
                ["data"] = new Dictionary<string, object>
                {
                    ["fullurl"] = host + "/support/uploads/" + stored, ["id"] = id, ["session_id"] = fields.TryGetValue("session_id", out string s) ? s.Trim() : "",
                },
            });
        }

        private static string Between(string text, string from, string to)
        {
            int start = text.IndexOf(from, StringComparison.Ordinal);
            if (start < 0)
            {
                return null;
            }
            start += from.Length;
            int end = text.IndexOf(to, start, StringComparison.Ordinal);
            return end < 0 ? null : text.Substring(start, end - start);
        }

        /// <summary>The chat socket: requests {"class","action","data"}, events {"event","data"}.</summary>
        private void SupportSocket(WebSocket socket)
        {
            string phone = null;
            int user = 0;
            void Push(string name, object data)
            {
                string json = JsonSerializer.Serialize(new Dictionary<string, object> { ["event"] = name, ["data"] = data });
                Console.WriteLine("support -> " + name);
                socket.SendAsync(Encoding.UTF8.GetBytes(json), WebSocketMessageType.Text, true, CancellationToken.None).GetAwaiter().GetResult();
            }
            Push("open", null);
            var buffer = new byte[65536];
            try
            {
                while (socket.State == WebSocketState.Open)
                {
                    var message = new MemoryStream();
                    WebSocketReceiveResult result;
                    do
                    {
                        result = socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).GetAwaiter().GetResult();
                        message.Write(buffer, 0, result.Count);
                    }
                    while (!result.EndOfMessage);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        break;
                    }
                    JsonNode request = JsonNode.Parse(message.ToArray());
                    string call = $"{request?["class"]}/{request?["action"]}";
                    JsonNode data = request?["data"];
                    string Get(string key) => data?[key]?.ToString() ?? "";
                    Console.WriteLine("support <- " + call);
                    lock (m_World)
                    {
                        if (call == "ImBase/gameLogin")
                        {
                            Account account = m_World.FindAccount(Get("phone"));
                            if (account == null)
                            {
                                Push("show_msg", "账号不存在");
                                continue;
                            }
                            phone = account.Cdkey;
                            user = m_World.Accounts.IndexOf(account) + 1000;
                            Push("login_success", new Dictionary<string, object> { ["id"] = user });
                            continue;
                        }
                        if (phone == null)
                        {
                            Push("show_msg", "请先登录");
                            continue;
                        }
                        SupportSession session = m_World.SupportSessions.FirstOrDefault(s => s.Phone == phone && s.Id.ToString() == Get("session_id"));
                        switch (call)
                        {
                            case "Message/clientdistributionCsr":
                                Push("kbs_list", m_World.SupportAgents.Select(a => new Dictionary<string, object>
                                {
                                    ["id"] = a.Id, ["nickname"] = a.Nickname, ["bio"] = a.Bio, ["status"] = a.Status,
                                }).ToList());
                                break;
                            case "Message/openSession":
                                SupportAgent agent = m_World.SupportAgents.FirstOrDefault(a => a.Id.ToString() == Get("id"));
                                if (agent == null)
                                {
                                    Push("show_msg", "客服不存在");
                                    break;
                                }
                                session = m_World.SupportSession(phone, agent.Id);
                                session.User = user;
                                Push("open_session", new Dictionary<string, object> { ["session_info"] = new Dictionary<string, object> { ["id"] = session.Id } });
                                break;
                            case "User/loadSession":
                                if (session != null)
                                {
                                    int page = Math.Max(1, int.TryParse(Get("page"), out int p) ? p : 1);
                                    Push("load_session", SupportHistory(session, user, page));
                                }
                                break;
                            case "Message/sendMessage":
                                if (session == null || Get("message") == "")
                                {
                                    Push("show_msg", "发送失败");
                                    break;
                                }
                                var sent = new SupportMessage
                                {
                                    FromPlayer = true, Message = Get("message"), Type = Get("type") == "image" ? "image" : "default",
                                    CreateTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                                };
                                session.Messages.Add(sent);
                                Push("send_message", new Dictionary<string, object> { ["message_id"] = Get("message_id"), ["create_time"] = sent.CreateTime });
                                break;
                            case "Message/readMessage":
                                session?.Messages.Where(m => !m.FromPlayer).ToList().ForEach(m => m.Status = 1);
                                break;
                            case "Message/inputStatusNotice":
                                break;
                            default:
                                Push("show_msg", "未知请求");
                                break;
                        }
                    }
                }
            }
            catch (Exception e) when (e is WebSocketException || e is IOException || e is JsonException || e is OperationCanceledException)
            {
            }
            Console.WriteLine("support disconnected");
        }

        /// <summary>Page 1 is the newest messages; each page goes back further. Messages are grouped by day, oldest first.</summary>
        private static Dictionary<string, object> SupportHistory(SupportSession session, int user, int page)
        {
            int skip = (page - 1) * SupportPageSize;
            List<SupportMessage> messages = session.Messages.AsEnumerable().Reverse().Skip(skip).Take(SupportPageSize).Reverse().ToList();
            return new Dictionary<string, object>
            {
                ["data"] = new Dictionary<string, object> { ["page"] = page },
                ["next_page"] = session.Messages.Count > skip + SupportPageSize,
                ["message"] = messages.GroupBy(m => DateTimeOffset.FromUnixTimeSeconds(m.CreateTime).ToLocalTime().ToString("yyyy-MM-dd")).Select(g => new Dictionary<string, object>
                {
                    ["datetime"] = g.Key,
                    ["data"] = g.Select(m => new Dictionary<string, object>
                    {
                        ["message"] = m.Message, ["type"] = m.Type, ["sender"] = m.FromPlayer ? "me" : "he",
                        ["sender_id"] = m.FromPlayer ? user : session.Agent, ["recipient_id"] = m.FromPlayer ? session.Agent : user,
                        ["create_time"] = m.CreateTime, ["status"] = m.Status,
                    }).ToList(),
                }).ToList(),
            };
        }
    }
}
