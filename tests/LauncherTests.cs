/*
 * Starts the launcher through a test host that serves a local HTTP CDN, and checks the log trace
 * it returns for milestones in order. Each test builds a fresh TestHost in a using block. It may
 * alter softinfo.bin or a CDN file before StartServer, then calls Start with a condition over the
 * trace and asserts with inOrder and DoesNotContain. The failure cases point softinfo at a closed
 * port, change a CDN file after its list was made, or delete one. Each expects its own message box
 * text in place of the start-game line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

/// <summary>
/// The launcher's start chain and update check, driven from the Launcher component
/// on the engine stand-in against the game server stand-in's CDN.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class LauncherTests
{
    /// <summary>The launcher's start-game callback, logged as it adds the hot-update part's entry (001_cfg).</summary>
    private const string StartGame = "Start hot-update part:GameManagerHotfix";
    /// <summary>
    /// Prefix of a message box line in a screen dump, with the message after the bar, so tests
    /// append the expected text; the success test rejects any line starting with it.
    /// </summary>
    private const string MessageBox = "screen> LauncherUI/MessageBoxPanel/Txt_Msg | ";

    [Fact]
    public void StartChainRunsFromSoftInfoToStartGame()
    {
        using var host = new TestHost();
        // The CDN server starts before Start so the launcher's first request for the DNS config
        // can be answered; the softinfo test never starts it.
        host.StartServer();
        List<string> trace = host.Start(t => has(t, StartGame));

        // inOrder only asks for these texts in this sequence, so unrelated lines may fall between
        // them; local version 1 against server version 2 comes before the update's finish.
        inOrder(trace,
            "DNS:http://127.0.0.1:18080/cdn/dnsconfig.txt",              // softinfo.bin read
            "runtimeConfig.softwareVersion=1",                            // runtime config from the CDN (DNS config's address)
            "select cdn url:http://127.0.0.1:18080/cdn/",                 // sdkInit with the game settings
            "ServerAssetVersion:2",                                       // update check against version.bin
            "screen> LauncherUI/UpdateLoadingPanel/Txt_LocalVersion | 当前资源号：1",
            "screen> LauncherUI/UpdateLoadingPanel/Txt_ServerVersion | 最新资源号：2",
            "update assets finish~!",
            StartGame);                                                   // ResourceManager ready, ShaderManager run, callback
        // Any exception or any message box, even one after StartGame, fails the start chain.
        Assert.DoesNotContain(trace, l => l.StartsWith("[Exception]") || l.StartsWith(MessageBox));
    }

    [Fact]
    public void NewerCdnFilesAreDownloadedCheckedAndUnpackedOnce()
    {
        using var host = new TestHost();
        host.StartServer();
        List<string> first = host.Start(t => has(t, StartGame));

        inOrder(first, "总计需要下载2个任务", "正在解压资源，请稍等...", "正在校验资源完整性...", StartGame);
        // The plain file must arrive with the same text as its CDN copy, while readme.txt is
        // compared with the text it holds inside the archive.
        Assert.Equal(File.ReadAllText(host.Cdn("update/notice.txt")), File.ReadAllText(host.Updated("update/notice.txt")));
        Assert.Equal("readme v2: delivered as a 7z archive\n", File.ReadAllText(host.Updated("update/readme.txt")));
        // No .meta files may be left in the update folder.
        Assert.Empty(Directory.GetFiles(host.Updated("update"), "*.meta"));

        // A second Start on the same host must report local asset version 2 from the first run and
        // skip both the file-head request and the update panel.
        List<string> second = host.Start(t => has(t, StartGame));
        inOrder(second, "LocalAsset-PackageId:1,LocalAsset-SoftwareVersion:1,LocalAsset-AssetVersion:2", StartGame);
        Assert.DoesNotContain(second, l => l.Contains("Request server filehead") || l.Contains("UpdateLoadingPanel"));
    }

    [Fact]
    public void MissingSoftInfoStopsWithTheLoggedError()
    {
        using var host = new TestHost();
        File.Delete(Path.Combine(host.Root, "assets", "StreamingAssets", "softinfo.bin"));
        List<string> trace = host.Start(t => has(t, "softinfo"), 5);

        inOrder(trace, "[Error] Can't find softinfo...");
        Assert.DoesNotContain(trace, l => l.StartsWith("[Log] DNS:"));
    }

    [Fact]
    public void UnreachableCdnEndsInTheMessageBox()
    {
        using var host = new TestHost();
        // Binding to port 0 lets the system pick a free port, and stopping the listener leaves
        // that port closed for the launcher to fail against.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int port = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        string softInfo = Path.Combine(host.Root, "assets", "StreamingAssets", "softinfo.bin");
        // Only the host and port in softinfo are swapped, so every CDN address built from it
        // points at the closed port; StartServer is never called here.
        File.WriteAllText(softInfo, File.ReadAllText(softInfo).Replace("127.0.0.1:18080", "127.0.0.1:" + port));
        List<string> trace = host.Start(t => has(t, MessageBox));

        inOrder(trace, MessageBox + "CDN地址不正确！");
        Assert.DoesNotContain(trace, l => l.Contains("Master-PackageId"));
    }

    [Fact]
    public void FileWithBadMd5OnTheCdnEndsInTheMessageBox()
    {
        using var host = new TestHost();
        // The file is changed after its file list was made, so its MD5 no longer matches the list
        // and the launcher logs the bad file before showing the repair message.
        File.WriteAllText(host.Cdn("update/notice.txt"), "notice v2, altered after the file list was made");
        host.StartServer();
        List<string> trace = host.Start(t => has(t, MessageBox));

        inOrder(trace, "File is bad,need redownloap~!", MessageBox + "无法下载到正确的资源文件，请重启后尝试修复！");
        Assert.DoesNotContain(trace, l => l.Contains(StartGame));
    }

    [Fact]
    public void FileMissingOnTheCdnEndsInTheMessageBox()
    {
        using var host = new TestHost();
        // With notice.txt gone the list still counts two tasks, but the download fails and ends in
        // the update-failed box.
        File.Delete(host.Cdn("update/notice.txt"));
        host.StartServer();
        List<string> trace = host.Start(t => has(t, MessageBox));

        inOrder(trace, "总计需要下载2个任务", MessageBox + "资源更新失败，请重启后再试！");
        Assert.DoesNotContain(trace, l => l.Contains(StartGame));
    }

    /// <summary>
    /// Matches substrings, so a condition like StartGame also matches lines that carry a prefix
    /// such as a log level.
    /// </summary>
    private static bool has(List<string> trace, string text) => trace.Any(l => l.Contains(text));

    /// <summary>Each text appears in the trace, in this order.</summary>
    private static void inOrder(List<string> trace, params string[] texts) => TestHost.InOrder(trace, texts);
}
