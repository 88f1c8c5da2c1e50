using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Bright.Serialization;
using cfg;
using UnityEngine;
using Xunit;

/// <summary>
/// The config tables (issue 5): ConfigManager reads them from the config bundle (assets/config, which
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
    public void ItemTableFindsRowsByIdAndListsThemInFileOrder() => fresh(nameof(itemTable));

    [Fact]
    public void OneRowTableReadsItsRowAndRefusesAnyOtherCount() => fresh(nameof(oneRowTable));

    private static void everyGetter(StringWriter log, string root)
    {
        ConfigManager config = start(root);
        MethodInfo[] getters = typeof(ConfigManager).GetMethods().Where(m => m.Name.StartsWith("GetTb") && m.GetParameters().Length == 0).ToArray();
        Assert.Equal(Directory.GetFiles(Path.Combine(root, "assets", "config"), "*.bytes").Length, getters.Length);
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

    private static void missingFile(StringWriter log, string root)
    {
        string file = Path.Combine(root, "assets", "config", "item_tbitemconfig.bytes");
        byte[] bytes = File.ReadAllBytes(file);
        File.Delete(file);
        ConfigManager config = start(root);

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
        Assert.Equal("小瓶回复药", config.GetTbItemConfig().Get(10001).Name);
    }

    private static void itemTable(StringWriter log, string root)
    {
        cfg.Item.TbItemConfig items = start(root).GetTbItemConfig();

        Assert.Equal(new[] { 10001, 10002, 20001, 20002 }, items.DataList.Select(r => r.Id));
        Assert.Equal("铁剑", items.Get(20001).Name);
        Assert.Same(items.DataList[2], items[20001]);
        Assert.Null(items.Get(99999));
        Assert.Contains("没有找到这个主键:99999", log.ToString());
    }

    private static void oneRowTable(StringWriter log, string root)
    {
        File.WriteAllBytes(Path.Combine(root, "assets", "config", "family_tbfamilybaseconfig.bytes"), BitConverter.GetBytes(2));
        ConfigManager config = start(root);

        cfg.Trust.TbTrustBaseConfig trust = config.GetTbTrustBaseConfig();
        Assert.Equal(10, trust.OpenLevel);
        Assert.Equal("10级开放", trust.OpenLevelTip);
        Assert.Equal(new[] { 3, 9, 10 }, new[] { trust.ResetMJ[0].Type, trust.ResetMJ[0].Id, trust.ResetMJ[0].Count });
        Assert.Throws<SerializationException>(() => config.GetTbFamilyBaseConfig());
    }

    /// <summary>The launcher's set-up of the folders and resources (ElravexEntry), then the manager as the hot-update part makes it.</summary>
    private static ConfigManager start(string root)
    {
        Application.RootOverride = root;
        Application.RunOverride = root;
        FileUtil.Init();
        bool ready = false;
        ResourceManager.Instance.Init(ok => ready = ok, FileUtil.LoadBytesFromStreamAssets, FileUtil.AssetPath, FileUtil.StreamingPath, GameSetting.Instance.ABInfoFileName);
        Assert.True(ready);
        return Manager<ConfigManager>.Instance;
    }

    private static int count(StringWriter log, string text) => log.ToString().Split('\n').Count(l => l.Contains(text));

    /// <summary>Runs the case in a fresh context against a copy of assets/.</summary>
    private static void fresh(string method)
    {
        using var host = new TestHost();
        host.RunFresh(typeof(ConfigTests), method, host.Root);
    }
}
