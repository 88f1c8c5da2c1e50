using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Bright.Serialization;
using cfg;
using UnityEngine;
using Xunit;

/// <summary>
/// The config tables: ConfigManager reads them from the config bundle (assets/config, which
/// assets/config-src/build.py writes) through ResourceManager, set up as the launcher sets it up. Each
/// case runs in a fresh load context against a temp copy of assets/.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class ConfigTests
{
    [Fact]
    public void EveryGetterLoadsItsWholeTableFromTheConfigBundle() => fresh(nameof(everyGetter));

    [Fact]
    public void MissingTableFileGivesNullAndTheNextCallTriesAgain() => fresh(nameof(missingFile));

    [Fact]
    public void ItemTableFindsRowsByIdAndListsThemInSourceOrder() => fresh(nameof(itemTable));

    [Fact]
    public void OneRowTableReadsItsRowAndRefusesAnyOtherCount() => fresh(nameof(oneRowTable));

    private static void everyGetter()
    {
        using var log = new CaughtConsole();
        ConfigManager config = start();
        MethodInfo[] getters = typeof(ConfigManager).GetMethods().Where(m => m.Name.StartsWith("GetTb") && m.GetParameters().Length == 0).ToArray();
        Assert.Equal(Directory.GetFiles(Path.Combine(Application.dataPath, "config"), "*.bytes").Length, getters.Length);
        foreach (MethodInfo getter in getters)
        {
            Type table = getter.ReturnType;
            Assert.True(getter.Invoke(config, null) != null, getter.Name);
            // The file's name is the table's module and name; its rows must take up all of it.
            ByteBuf buf = config.loadConfigByte(table.Namespace.Substring(4).ToLowerInvariant() + "_" + table.Name.ToLowerInvariant());
            Activator.CreateInstance(table, buf);
            Assert.True(buf.Size == 0, table.FullName + ": " + buf.Size + " bytes left unread");
        }
        Assert.DoesNotContain("[Error]", log.ToString());
    }

    private static void missingFile()
    {
        using var log = new CaughtConsole();
        string file = Path.Combine(Application.dataPath, "config", "item_tbitemconfig.bytes");
        byte[] bytes = File.ReadAllBytes(file);
        File.Delete(file);
        ConfigManager config = start();

        Assert.Null(config.GetTbItemConfig());
        Assert.Null(config.GetTbItemConfig());
        Assert.Equal(2, count(log, "Can't find config:item_tbitemconfig in Config AB..."));
        Assert.NotNull(config.GetTbItemTypeConfig());

        // Development mode (a marker file in the data folder) reads loose files, so a retry sees a file that came later.
        File.WriteAllText(FileUtil.DataPath + "我要读取配表", "");
        string loose = FileUtil.DataPath + "/ExcelGeneral/item_tbitemconfig.bytes";
        Assert.Null(config.GetTbItemConfig());
        Assert.Equal(1, count(log, "Can't find config file:" + loose));
        FileUtil.SaveFile(loose, bytes);
        Assert.NotEmpty(config.GetTbItemConfig().DataList);
    }

    private static void itemTable()
    {
        using var log = new CaughtConsole();
        cfg.Item.TbItemConfig items = start().GetTbItemConfig();
        JsonElement[] rows = JsonDocument.Parse(File.ReadAllText(Path.Combine(Application.dataPath, "config-src", "tables", "item_tbitemconfig.json")))
            .RootElement.GetProperty("rows").EnumerateArray().ToArray();

        Assert.Equal(rows.Select(r => r.GetProperty("Id").GetInt32()), items.DataList.Select(r => r.Id));
        foreach (JsonElement row in rows)
        {
            Assert.Equal(row.GetProperty("Name").GetString(), items.Get(row.GetProperty("Id").GetInt32()).Name);
        }
        Assert.Same(items.DataList[1], items[rows[1].GetProperty("Id").GetInt32()]);
        Assert.Null(items.Get(99999));
        Assert.Contains("没有找到这个主键:99999", log.ToString());
    }

    private static void oneRowTable()
    {
        using var log = new CaughtConsole();
        // A one-row table's file that says it holds 2 rows.
        File.WriteAllBytes(Path.Combine(Application.dataPath, "config", "family_tbfamilybaseconfig.bytes"), BitConverter.GetBytes(2));
        ConfigManager config = start();

        cfg.Trust.TbTrustBaseConfig trust = config.GetTbTrustBaseConfig();
        Assert.Equal(1, trust.OpenLevel);
        Assert.Equal("1级开放", trust.OpenLevelTip);
        Assert.Equal(new[] { 3, 9, 10 }, new[] { trust.ResetMJ[0].Type, trust.ResetMJ[0].Id, trust.ResetMJ[0].Count });
        Assert.Throws<SerializationException>(() => config.GetTbFamilyBaseConfig());
    }

    /// <summary>The launcher's set-up of the folders and resources (ElravexEntry), then the manager as the hot-update part makes it.</summary>
    private static ConfigManager start()
    {
        FileUtil.Init();
        bool ready = false;
        ResourceManager.Instance.Init(ok => ready = ok, FileUtil.LoadBytesFromStreamAssets, FileUtil.AssetPath, FileUtil.StreamingPath, GameSetting.Instance.ABInfoFileName);
        Assert.True(ready);
        return Manager<ConfigManager>.Instance;
    }

    private static int count(CaughtConsole log, string text) => log.ToString().Split('\n').Count(l => l.Contains(text));

    /// <summary>Runs the case in a fresh context against a copy of assets/.</summary>
    private static void fresh(string method)
    {
        GC.KeepAlive(typeof(Launcher));
        using var host = new TestHost();
        host.RunFresh(typeof(ConfigTests), method);
    }

    /// <summary>The console (the game's and the engine's log) caught while it lives.</summary>
    internal sealed class CaughtConsole : IDisposable
    {
        private readonly TextWriter m_Out = Console.Out, m_Error = Console.Error;
        private readonly StringWriter m_Log = new StringWriter();

        public CaughtConsole()
        {
            Console.SetOut(TextWriter.Synchronized(m_Log));
            Console.SetError(Console.Out);
        }

        public override string ToString()
        {
            lock (Console.Out) return m_Log.ToString();
        }

        public void Dispose()
        {
            Console.SetOut(m_Out);
            Console.SetError(m_Error);
        }
    }
}
