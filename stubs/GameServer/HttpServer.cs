// Game server stand-in: HTTP on 127.0.0.1 — GET /cdn/<path> serves assets/cdn/<path>, /support/ the customer-service chat
// (HttpServer.Support.cs), any other POST is the web API (NetManager.SendWeb).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
    public partial class HttpServer
    {
        private readonly HttpListener m_Listener = new HttpListener();
        private readonly string m_CdnRoot;
        private World m_World;
        private readonly int m_GamePort;
        private readonly Random m_Random = new Random();

        /// <summary>Web API methods, added in the file of the area they serve (HttpServer.Support.cs).</summary>
        private readonly Dictionary<string, Func<Dictionary<string, string>, string>> m_Web = new Dictionary<string, Func<Dictionary<string, string>, string>>();
        partial void RegisterWebMessageBox();
        partial void RegisterWebAccount();
        partial void RegisterWebMaps();
        partial void RegisterWebBattle();
        partial void RegisterWebItems();
        partial void RegisterWebPets();
        partial void RegisterWebCharacter();
        partial void RegisterWebShops();
        partial void RegisterWebSocial();
        partial void RegisterWebActivities();

        public HttpServer(int port, int gamePort, string cdnRoot, World world)
        {
            m_CdnRoot = Path.GetFullPath(cdnRoot);
            m_World = world;
            m_GamePort = gamePort;
            m_Listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            RegisterWebMessageBox();
            RegisterWebAccount();
            RegisterWebMaps();
            RegisterWebBattle();
            RegisterWebItems();
            RegisterWebPets();
            RegisterWebCharacter();
            RegisterWebShops();
            RegisterWebSocial();
            RegisterWebActivities();
        }

        public void Start()
        {
            m_Listener.Start();
            new Thread(() =>
            {
                while (m_Listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = m_Listener.GetContext();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    ThreadPool.QueueUserWorkItem(_ => Handle(context));
                }
            }) { IsBackground = true, Name = "http" }.Start();
        }

        public void Stop()
        {
            m_Listener.Close();
        }

        /// <summary>Serves another world from now on (tests start each class on a fresh one).</summary>
        public void SetWorld(World world)
        {
            lock (m_World)
            {
                m_World = world;
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            try
            {
                string path = Uri.UnescapeDataString(request.Url.AbsolutePath);
                if (request.HttpMethod == "GET" && path.StartsWith("/cdn/"))
                {
                    string file = Path.GetFullPath(Path.Combine(m_CdnRoot, path.Substring(5)));
                    if (!file.StartsWith(m_CdnRoot) || !File.Exists(file))
                    {
                        response.StatusCode = 404;
                        Console.WriteLine($"http GET {path} 404");
                        return;
                    }
                    byte[] bytes = File.ReadAllBytes(file);
                    response.ContentLength64 = bytes.Length;
                    response.OutputStream.Write(bytes, 0, bytes.Length);
                    return;
                }
                if (path.StartsWith("/support/"))
                {
                    Support(context, path);
                    return;
                }
                if (request.HttpMethod != "POST")
                {
                    response.StatusCode = 404;
                    return;
                }
                string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                string reply = WebApi(body);
                byte[] data = Encoding.UTF8.GetBytes(reply);
                response.ContentType = "application/json; charset=utf-8";
                response.ContentLength64 = data.Length;
                response.OutputStream.Write(data, 0, data.Length);
            }
            catch (Exception e)
            {
                Console.WriteLine("http error: " + e.Message);
                try { response.StatusCode = 500; } catch (Exception) { } // the reply may already be under way
            }
            finally
            {
                response.Close();
            }
        }

        /// <summary>
        /// Body {"context":{"method":...},"data":{...}} (all strings); replies are flat JSON objects
        /// with "state" ("1" done, "0" refused) and "msg", as the client's callbacks read them.
        /// </summary>
        public string WebApi(string body)
        {
            using (JsonDocument doc = JsonDocument.Parse(body))
            {
                string method = doc.RootElement.GetProperty("context").GetProperty("method").GetString();
                var data = new Dictionary<string, string>();
                if (doc.RootElement.TryGetProperty("data", out JsonElement d) && d.ValueKind == JsonValueKind.Object)
                {
                    foreach (JsonProperty p in d.EnumerateObject())
                    {
                        data[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.ToString();
                    }
                }
                string reply;
                lock (m_World)
                {
                    reply = Call(method, data);
                }
                Console.WriteLine($"web {method} -> {reply}");
                return reply;
            }
        }

        private string Call(string method, Dictionary<string, string> data)
        {
            string Get(string key) => data.TryGetValue(key, out string v) ? v ?? "" : "";
            switch (method)
            {
                case "telCode":
                {
                    // The SMS stand-in: a new six-digit code for each request, printed here instead of sent.
                    string phone = Get("phone");
                    if (phone.Length < 6)
                    {
                        return Refuse("手机号错误");
                    }
                    m_World.Codes[phone] = m_Random.Next(1000000).ToString("D6");
                    Console.WriteLine($"SMS to {phone} ({Get("type")}): {m_World.Codes[phone]}");
                    return Reply("验证码已发送");
                }
                case "reg":
                {
                    string cdkey = Get("cdkey");
                    if (cdkey == "" || Get("pass") == "")
                    {
                        return Refuse("账号或密码不能为空");
                    }
                    if (m_World.FindAccount(cdkey) != null)
                    {
                        return Refuse("账号已存在");
                    }
                    if (!CodeOk(Get("phone"), Get("code")))
                    {
                        return Refuse("验证码错误");
                    }
                    var account = new Account { Cdkey = cdkey, Pass = Get("pass"), Phone = Get("phone") };
                    for (int i = 1; i <= m_World.RoleSlots; i++)
                    {
                        account.Roles.Add(new Role { Cdkey = cdkey + "-" + i, Pass = Get("pass") });
                    }
                    m_World.Accounts.Add(account);
                    return Reply("注册成功");
                }
                case "changepass":
                {
                    Account account = m_World.FindAccount(Get("cdkey"));
                    if (account == null || account.Phone != Get("phone"))
                    {
                        return Refuse("账号或手机号错误");
                    }
                    if (!CodeOk(Get("phone"), Get("code")))
                    {
                        return Refuse("验证码错误");
                    }
                    account.Pass = Get("pass");
                    return Reply("密码修改成功");
                }
                case "DelRole":
                {
                    Role role = m_World.FindRole(Get("cdkey"));
                    if (role == null || role.Pass != Get("pass") || role.Character == null)
                    {
                        return Refuse("角色不存在");
                    }
                    if (!CodeOk(Get("phone"), Get("code")))
                    {
                        return Refuse("验证码错误");
                    }
                    role.DeleteAt = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 7 * 24 * 3600;
                    return Reply("", "cdkey", role.Cdkey, "deltime", RemainingDelete(role).ToString());
                }
                case "Restore":
                {
                    Role role = m_World.FindRole(Get("cdkey"));
                    if (role == null || role.Pass != Get("pass"))
                    {
                        return Refuse("角色不存在");
                    }
                    role.DeleteAt = 0;
                    return Reply("", "cdkey", role.Cdkey);
                }
                case "login":
                {
                    // The platform login (LoginGetToken): the account's role slots for the role list and
                    // the server list (GameServerInfo fields), every line on this game socket.
                    Account account = m_World.FindAccount(Get("cdkey"));
                    if (account == null || account.Pass != Get("pass"))
                    {
                        return Refuse("账号或密码错误");
                    }
                    var roles = account.Roles.Select(r => new Dictionary<string, object>
                    {
                        ["cdkey"] = r.Cdkey,
                        ["pass"] = r.Pass,
                        ["name"] = r.Character?.Name ?? "",
                        ["lv"] = r.Character?.Level ?? 0,
                        ["job"] = r.Character?.Job ?? 0,
                        ["face"] = r.Character?.Imgno ?? 0,
                        ["online"] = r.Online ? 1 : 0,
                        ["deleteTime"] = RemainingDelete(r),
                    }).ToList();
                    return JsonSerializer.Serialize(new Dictionary<string, object>
                    {
                        ["state"] = "1", ["msg"] = "", ["cdkey"] = account.Cdkey, ["roles"] = roles,
                        ["serverList"] = m_World.ServerGroups.Select(g => new Dictionary<string, object>
                        {
                            ["GroupName"] = g.GroupName,
                            ["Servers"] = g.Servers.Select(l => new Dictionary<string, object>
                            {
                                ["host"] = "127.0.0.1", ["port"] = m_GamePort, ["index"] = l.Index,
                                ["name"] = l.Name, ["hot"] = l.Hot, ["mobiFlag"] = l.MobiFlag,
                            }).ToList(),
                        }).ToList(),
                    });
                }
                case "getNotices":
                    return Notices(m_World.Notices);
                case "HolidayNotices":
                    return Notices(m_World.HolidayNotices);
                default:
                    return m_Web.TryGetValue(method, out Func<Dictionary<string, string>, string> handler) ? handler(data) : Refuse("未知请求");
            }
        }

        private bool CodeOk(string phone, string code)
        {
            return m_World.Codes.TryGetValue(phone, out string sent) && sent == code;
        }

        private static long RemainingDelete(Role role)
        {
            return role.DeleteAt == 0 ? 0 : Math.Max(0, role.DeleteAt - DateTimeOffset.UtcNow.ToUnixTimeSeconds());
        }

        private static string Notices(List<Notice> list)
        {
            return JsonSerializer.Serialize(new Dictionary<string, object>
            {
                ["state"] = 1, ["msg"] = "", ["noticeVOList"] = list,
            }, World.Json);
        }

        private static string Refuse(string msg)
        {
            return JsonSerializer.Serialize(new Dictionary<string, string> { ["state"] = "0", ["msg"] = msg });
        }

        private static string Reply(string msg, params string[] pairs)
        {
            var result = new Dictionary<string, string> { ["state"] = "1", ["msg"] = msg };
            for (int i = 0; i + 1 < pairs.Length; i += 2)
            {
                result[pairs[i]] = pairs[i + 1];
            }
            return JsonSerializer.Serialize(result);
        }
    }
}
