using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Runs the launcher on the engine stand-in as the player does, against a temp copy of assets/ (its
/// own run folder too) and the game server stand-in on 127.0.0.1. Each start runs in a fresh load
/// context, so the engine's and the game's statics start clean.
/// </summary>
public sealed class TestHost : IDisposable
{
    public readonly string Root = Path.Combine(Path.GetTempPath(), "launcher-test-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// One server serves the whole run, from a folder that each test fills with its own cdn/: the
    /// server stand-in ends the process when it is stopped while a request is pending.
    /// </summary>
    private static readonly string s_Cdn = Path.Combine(Path.GetTempPath(), "launcher-test-cdn-" + Environment.ProcessId);
    private static GameServer.HttpServer s_Server;

    public TestHost()
    {
        copy(Path.Combine(repoRoot(), "assets"), Path.Combine(Root, "assets"));
    }

    public string Cdn(string rel) => Path.Combine(Root, "assets", "cdn", rel);
    /// <summary>The update folder (FileUtil.AssetPath) in the run folder.</summary>
    public string Updated(string rel) => Path.Combine(Root, "run", "persistent", "AssetClient", rel);

    /// <summary>The game server's HTTP side on the port the settings name, serving this test's cdn/.</summary>
    public void StartServer()
    {
        if (Directory.Exists(s_Cdn)) Directory.Delete(s_Cdn, true);
        copy(Path.Combine(Root, "assets", "cdn"), s_Cdn);
        if (s_Server != null) return;
        s_World ??= GameServer.World.Load(Path.Combine(repoRoot(), "assets", "server", "world.json"));
        s_Server = new GameServer.HttpServer(18080, 18090, s_Cdn, s_World);
        s_Server.Start();
        AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(s_Cdn, true);
    }

    /// <summary>
    /// Starts the launcher and runs frames until the trace (log lines, then "screen&gt; path | text"
    /// lines whenever the screen changes) satisfies until, or the timeout; then the player quits.
    /// </summary>
    public List<string> Start(Func<List<string>, bool> until, double seconds = 20)
    {
        return Play(until, seconds);
    }

    /// <summary>
    /// Runs a static method of this class, loaded in a fresh load context; its failures come out as they are. The test's
    /// synchronization context is off meanwhile: the game's async void methods (the in-game download's checks) wait for
    /// its frames, and one that a quit leaves waiting would keep the test from ending.
    /// </summary>
    private object inFresh(string method, params object[] args)
    {
        var context = new FreshContext(Path.GetDirectoryName(typeof(TestHost).Assembly.Location));
        MethodInfo run = context.LoadFromAssemblyName(typeof(TestHost).Assembly.GetName())
            .GetType(nameof(TestHost)).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static);
        SynchronizationContext test = SynchronizationContext.Current;
        SynchronizationContext.SetSynchronizationContext(null);
        try { return run.Invoke(null, args); }
        catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        finally { SynchronizationContext.SetSynchronizationContext(test); }
    }

    public void Dispose()
    {
        try { Directory.Delete(Root, true); } catch (IOException) { }
    }

    /// <summary>
    /// Runs a static method of this test assembly in a fresh load context, the engine's folders on this
    /// host's copy, then quits the player: for tests that drive the engine or the program's own
    /// classes frame by frame. Assertion failures come out as they are.
    /// </summary>
    public void RunFresh(Type type, string method)
    {
        inFresh(nameof(runFreshInside), Root, type.FullName, method);
    }

    private static void runFreshInside(string root, string type, string method)
    {
        Application.RootOverride = root;
        Application.RunOverride = root;
        try { typeof(TestHost).Assembly.GetType(type, true).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).Invoke(null, null); }
        catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        finally { PlayerLoopStandIn.Quit(); }
    }

    /// <summary>One player command (stubs/Player: click PATH, type PATH TEXT, screen) on this context's engine.</summary>
    public static void Command(string line)
    {
        playerCommands().Invoke(null, new object[] { line, false });
    }

    /// <summary>Player.Commands.Run of this context's player.</summary>
    private static MethodInfo playerCommands()
    {
        return AssemblyLoadContext.GetLoadContext(typeof(TestHost).Assembly).LoadFromAssemblyName(new AssemblyName("Player"))
            .GetType("Player.Commands", true).GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Static);
    }

    /// <summary>Runs in the fresh context: the player loop with the launcher in the start scene.</summary>
    private static List<string> runInside(string root, Func<List<string>, bool> until, double seconds)
    {
        var trace = new List<string>();
        TextWriter stdout = Console.Out, stderr = Console.Error;
        var log = new LineWriter(trace);
        Console.SetOut(log);
        Console.SetError(log);
        try
        {
            Application.RootOverride = root;
            Application.RunOverride = root;
            UnityEngine.SceneManagement.SceneManager.CreateStartScene("Launcher");
            new GameObject("Launcher").AddComponent<Launcher>();
            string last = "";
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < end)
            {
                PlayerLoopStandIn.Tick(0.02f);
                string screen = string.Join("\n", PlayerLoopStandIn.AllGameObjects().Where(g => g.activeInHierarchy).Select(show).Where(s => s != null));
                lock (trace)
                {
                    log.MoveTo(trace);
                    if (screen != last && screen.Length > 0) trace.AddRange(screen.Split('\n').Select(s => "screen> " + s));
                    last = screen;
                    if (until(trace)) break;
                }
                Thread.Sleep(10);
            }
            PlayerLoopStandIn.Quit();
        }
        finally
        {
            Console.SetOut(stdout);
            Console.SetError(stderr);
        }
        lock (trace)
        {
            log.MoveTo(trace);
            return new List<string>(trace);
        }
    }

    /// <summary>A screen line: the object's path and its text or slider value, or null.</summary>
    private static string show(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        TMP_Text text = go.GetComponent<TMP_Text>();
        Slider slider = go.GetComponent<Slider>();
        return text != null ? path + " | " + text.text : slider != null ? path + " | " + slider.value : null;
    }

    /// <summary>The game server's socket (protocol tests), on the port assets/server/server.json names.</summary>
    private static GameServer.GameSocketServer s_Game;

    /// <summary>The world that the HTTP side and the game socket share.</summary>
    private static GameServer.World s_World;

    /// <summary>The server stand-in's world, for a test's own call (billing never pays).</summary>
    internal static GameServer.World World => s_World;

    /// <summary>Starts the game server's socket with a fresh world (the HTTP side serves it too), unless it runs.</summary>
    public void StartGameSocket()
    {
        if (s_Game != null) return;
        string dir = Path.Combine(repoRoot(), "assets", "server");
        using var ports = System.Text.Json.JsonDocument.Parse(File.ReadAllText(Path.Combine(dir, "server.json")));
        s_World = GameServer.World.Load(Path.Combine(dir, "world.json"));
        s_Server?.SetWorld(s_World);
        var game = new GameServer.GameSocketServer(ports.RootElement.GetProperty("gamePort").GetInt32(), s_World);
        game.Start();
        s_Game = game;
    }

    /// <summary>Stops the game server's socket and drops its connections.</summary>
    public static void StopGameSocket()
    {
        s_Game?.Stop();
        s_Game = null;
    }

    /// <summary>
    /// Starts the launcher in a fresh load context and plays the commands in order: the Player's commands
    /// (stubs/Player/Commands.cs), and `waitfor TEXT` (until a trace line since the last command holds
    /// TEXT), `call Type.Method` (a static method of this assembly taking the trace, run in the fresh
    /// context), `until Type.Method` (as call, again each frame until it passes: a check of the game's state
    /// that a reply sets; at the timeout its last failure comes out), `stopgame` (StopGameSocket). Runs until
    /// until holds after the last command, or the timeout.
    /// </summary>
    public List<string> Play(Func<List<string>, bool> until, double seconds, params string[] commands)
    {
        // The engine looks component names up over all loaded assemblies in load order: the default
        // context's copies load first, so that other tests' lookups find their own.
        GC.KeepAlive(typeof(Launcher));
        return (List<string>)inFresh(nameof(playInside), Root, until, seconds, commands, (Action)StopGameSocket);
    }

    /// <summary>Runs in the fresh context: the commands are played from the frame loop's check.</summary>
    private static List<string> playInside(string root, Func<List<string>, bool> until, double seconds, string[] commands, Action stopGame)
    {
        var failed = new Exception[1];
        List<string> trace = runInside(root, script(commands, until, stopGame, 0, failed), seconds);
        if (failed[0] != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failed[0]).Throw();
        return trace;
    }

    /// <summary>
    /// Runs in the fresh context until quit: each batch (commands, until, seconds, its result) is played in turn
    /// from the frame loop's check, as Play plays its commands, and gets the trace lines since it began.
    /// </summary>
    private static void loopInside(string root, System.Collections.Concurrent.BlockingCollection<Tuple<string[], Func<List<string>, bool>, double, System.Threading.Tasks.TaskCompletionSource<List<string>>>> batches, Action stopGame)
    {
        Tuple<string[], Func<List<string>, bool>, double, System.Threading.Tasks.TaskCompletionSource<List<string>>> batch = null;
        Func<List<string>, bool> step = null;
        int start = 0;
        DateTime end = DateTime.MaxValue;
        var failed = new Exception[1];
        runInside(root, trace =>
        {
            if (batch == null)
            {
                if (batches.IsCompleted) return true;
                if (!batches.TryTake(out batch)) return false;
                start = trace.Count;
                end = DateTime.UtcNow.AddSeconds(batch.Item3);
                failed[0] = null;
                step = script(batch.Item1, t => batch.Item2(t.GetRange(start, t.Count - start)), stopGame, start, failed);
            }
            try
            {
                // Done: the batch gets its lines on the next frame, when the lines its last command logged are in.
                if (step != null && !step(trace) && DateTime.UtcNow < end) return false;
                if (step != null)
                {
                    step = null;
                    return false;
                }
                if (failed[0] != null) throw failed[0];
                batch.Item4.SetResult(trace.GetRange(start, trace.Count - start));
            }
            catch (Exception e)
            {
                batch.Item4.SetException(e is TargetInvocationException t ? t.InnerException : e);
            }
            batch = null;
            return false;
        }, 1e7);
    }

    /// <summary>
    /// The frame loop's check that plays the commands in order (waitfor looks from trace line from on), then holds until until
    /// holds; failed holds the last failure of an until command that has not passed yet.
    /// </summary>
    private static Func<List<string>, bool> script(string[] commands, Func<List<string>, bool> until, Action stopGame, int from, Exception[] failed)
    {
        MethodInfo run = playerCommands();
        int next = 0;
        DateTime at = DateTime.MinValue;
        float atGame = 0;
        return trace =>
        {
            // A wait (or a touch's hold) lasts its seconds on the clock and in the frames' time, which the game's timers count (a tick a frame):
            // a slow machine runs fewer frames a second.
            while (next < commands.Length && DateTime.UtcNow >= at && Time.realtimeSinceStartup >= atGame)
            {
                string command = commands[next];
                if (command.StartsWith("waitfor "))
                {
                    int i = trace.FindIndex(from, l => l.Contains(command.Substring(8)));
                    if (i < 0) return false;
                    from = i + 1;
                }
                else
                {
                    from = trace.Count;
                    if (command == "stopgame") stopGame();
                    else if (command.StartsWith("call ") || command.StartsWith("until "))
                    {
                        string name = command.Substring(command.IndexOf(' ') + 1);
                        MethodInfo method = typeof(TestHost).Assembly.GetType(name.Substring(0, name.LastIndexOf('.')))
                            .GetMethod(name.Substring(name.LastIndexOf('.') + 1), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
                        if (command.StartsWith("call ")) method.Invoke(null, new object[] { trace });
                        else
                        {
                            try { method.Invoke(null, new object[] { trace }); }
                            catch (TargetInvocationException e)
                            {
                                failed[0] = e.InnerException;
                                return false;
                            }
                            failed[0] = null;
                        }
                    }
                    else
                    {
                        var args = new object[] { command, false };
                        double wait = (double)run.Invoke(null, args);
                        at = DateTime.UtcNow.AddSeconds(wait);
                        atGame = Time.realtimeSinceStartup + (float)wait;
                    }
                }
                next++;
            }
            return next == commands.Length && until(trace);
        };
    }

    /// <summary>The player's commands that log the README's test account in with its first character.</summary>
    public static readonly string[] LogInCommands =
    {
        "waitfor screen> UIRoot/LoginPanel/Btn_Login",
        "type UIRoot/LoginPanel/ITxt_Account 13800000001",
        "type UIRoot/LoginPanel/ITxt_Password 123456",
        "click UIRoot/LoginPanel/Btn_Login",
        "waitfor screen> UIRoot/RouteSelectPanel/Com_Server1/Txt_Title",
        "click UIRoot/RouteSelectPanel/Com_Server1",
        "click UIRoot/RouteSelectPanel/Btn_EnteyGame",
        "waitfor screen> UIRoot/SelectPlayerPanel/Com_Role1/Txt_Name",
        "click UIRoot/SelectPlayerPanel/Com_Role1/Btn_Login",
    };

    /// <summary>
    /// Starts the launcher in a fresh load context on its own thread and keeps it running: Do plays each
    /// batch of commands on the same game, so that a test class logs in once. Dispose quits the player.
    /// </summary>
    public sealed class Game : IDisposable
    {
        public readonly TestHost Host = new TestHost();
        private readonly System.Collections.Concurrent.BlockingCollection<Tuple<string[], Func<List<string>, bool>, double, System.Threading.Tasks.TaskCompletionSource<List<string>>>> m_Batches = new();
        private readonly Thread m_Thread;

        /// <summary>With a fresh world on the game server stand-in.</summary>
        public Game()
        {
            Host.StartServer();
            StopGameSocket();
            Host.StartGameSocket();
            GC.KeepAlive(typeof(Launcher));
            m_Thread = new Thread(() => Host.inFresh(nameof(loopInside), Host.Root, m_Batches, (Action)StopGameSocket)) { IsBackground = true, Name = "game" };
            m_Thread.Start();
        }

        /// <summary>Plays the commands (as Play does) and returns the trace since they began, when until holds or after seconds.</summary>
        public List<string> Do(Func<List<string>, bool> until, double seconds, params string[] commands)
        {
            var done = new System.Threading.Tasks.TaskCompletionSource<List<string>>();
            m_Batches.Add(Tuple.Create(commands, until, seconds, done));
            return done.Task.GetAwaiter().GetResult();
        }

        /// <summary>Logs the README's test account (or another seed account) in and waits for the main screen; a holiday notice that the login shows is closed, and the HUD it covered is back.</summary>
        public List<string> LogIn(string account = "13800000001")
        {
            const string at = "screen> UIRoot/MapSidebarPanel/Txt_Coordinate | ";
            List<string> trace = Do(t => t.Any(l => l.StartsWith(at) && l.Length > at.Length), 30, LogInCommands.Select(c => c.Replace("13800000001", account)).ToArray());
            Func<List<string>, string> notices = t => trace.Concat(t).LastOrDefault(l => l.StartsWith("web HolidayNotices ->"));
            trace.AddRange(Do(t => notices(t) != null, 10));
            if (!notices(trace).Contains("\"noticeVOList\":[]"))
            {
                trace.AddRange(Do(t => true, 10, "waitfor screen> UIRoot/NewYearNotice/Txt_Title", "click UIRoot/NewYearNotice/Btn_Close",
                    "waitfor screen> UIRoot/ToolbarPanel/Com_BarExp/Txt_Time"));
            }
            return trace;
        }

        public void Dispose()
        {
            m_Batches.CompleteAdding();
            m_Thread.Join(10000);
            Host.Dispose();
        }
    }

    /// <summary>Each text appears in the trace, in this order.</summary>
    public static void InOrder(List<string> trace, params string[] texts)
    {
        int at = 0;
        foreach (string text in texts)
        {
            int i = trace.FindIndex(at, l => l.Contains(text));
            Assert.True(i >= 0, "missing after line " + at + ": " + text + "\n" + string.Join("\n", trace));
            at = i + 1;
        }
    }

    private static string repoRoot()
    {
        for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            if (File.Exists(Path.Combine(d.FullName, "Game.sln"))) return d.FullName;
        throw new DirectoryNotFoundException("no Game.sln above " + AppContext.BaseDirectory);
    }

    private static void copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
        foreach (string d in Directory.GetDirectories(from)) copy(d, Path.Combine(to, Path.GetFileName(d)));
    }

    /// <summary>Loads the project's assemblies afresh from the test folder; the framework and xunit are shared.</summary>
    private sealed class FreshContext : AssemblyLoadContext
    {
        private readonly string m_Dir;
        public FreshContext(string dir) : base(false) { m_Dir = dir; }
        protected override Assembly Load(AssemblyName name)
        {
            string file = Path.Combine(m_Dir, name.Name + ".dll");
            return name.Name.StartsWith("xunit") || name.Name.StartsWith("Microsoft.") || !File.Exists(file) ? null : LoadFromAssemblyPath(file);
        }
    }

    /// <summary>
    /// Console lines (the engine's log, the game's Log, the server's) into the trace. A line written while another
    /// thread holds the trace (the frame's check) waits and joins it with the next frame (MoveTo), so a writer never
    /// waits on the trace while holding the console's lock.
    /// </summary>
    private sealed class LineWriter : TextWriter
    {
        private readonly List<string> m_Lines;
        private readonly List<string> m_Waiting = new List<string>();
        private readonly StringBuilder m_Line = new StringBuilder();
        public LineWriter(List<string> lines) { m_Lines = lines; }
        public override Encoding Encoding => Encoding.UTF8;
        public override void Write(char c)
        {
            lock (m_Line)
            {
                if (c == '\r') return;
                if (c != '\n') { m_Line.Append(c); return; }
                lock (m_Waiting) m_Waiting.Add(m_Line.ToString());
                m_Line.Clear();
            }
            if (Monitor.TryEnter(m_Lines))
            {
                try { MoveTo(m_Lines); }
                finally { Monitor.Exit(m_Lines); }
            }
        }
        public void MoveTo(List<string> trace)
        {
            lock (m_Waiting)
            {
                trace.AddRange(m_Waiting);
                m_Waiting.Clear();
            }
        }
    }
}

/// <summary>The launcher tests share the engine's console, the player loop and the fixed HTTP port 18080.</summary>
[CollectionDefinition(nameof(LauncherCollection), DisableParallelization = true)]
public class LauncherCollection { }
