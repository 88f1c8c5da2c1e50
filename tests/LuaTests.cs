/*
 * Runs two engine-level checks through host.RunFresh, which names a private static method of this
 * class to run in a fresh load context. missionLibrary builds a Launcher scene with a LuaManager
 * and ticks one frame so MissionSystem registers its Lua functions. It then fills player data and
 * calls those functions through the main Lua state. scenes starts a Launcher and ticks frames
 * until the hot-update part exists, then loads two scenes and waits for each completion callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LuaInterface;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The mission script library on the Lua stand-in and the scene loader, each in a fresh
/// load context on the engine stand-in.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class LuaTests
{
    [Fact]
    public void MissionLibraryIsRegisteredAndAnswersFromThePlayerData()
    {
        GC.KeepAlive(typeof(Launcher));
        using var host = new TestHost();
        host.RunFresh(typeof(LuaTests), nameof(missionLibrary));
    }

    [Fact]
    public void SceneLoaderLoadsTheLoginAndMainScenesByName()
    {
        GC.KeepAlive(typeof(Launcher));
        using var host = new TestHost();
        host.StartServer();
        host.RunFresh(typeof(LuaTests), nameof(scenes));
    }

    private static void missionLibrary()
    {
        using var log = new ConfigTests.CaughtConsole();
        SceneManager.CreateStartScene("Launcher");
        new GameObject("Launcher").AddComponent<LuaManager>();          // the main Lua state, as the launcher adds it
        GC.KeepAlive(MonoSingleton<MissionSystem>.instance);
        // One tick runs MissionSystem.Start; the next assert then checks that every LuaCSFunction
        // field of LuaMissionLibAot has been set.
        PlayerLoopStandIn.Tick(0.02f);                                  // MissionSystem.Start: LuaMissionLib.Register

        Assert.All(typeof(LuaMissionLibAot).GetFields().Where(f => f.FieldType == typeof(LuaCSFunction)), f => Assert.NotNull(f.GetValue(null)));
        MissionDataHolder.m_eventsUid = "u1";
        PlayerDataHolder.GetPlayerFromUid("u1").level = 23;
        List<ItemData> items = PlayerDataHolder.GetItemDatasFromUid("u1");
        // Slots 2, 8 and 30 hold item 10001 with piles 4, 3 and 5, and slot 31 holds 10002; the
        // expected 8 is 3 + 5, so slot 2 and the other id are left out.
        foreach (var (slot, id, pile) in new[] { (2, 10001, 4), (8, 10001, 3), (30, 10001, 5), (31, 10002, 7) })
        {
            items[slot].useFlag = 1;
            items[slot].data.Id = id;
            items[slot].data.Pile = pile;
        }
        LuaState lua = LuaClient.GetMainState();
        Assert.Equal(8.0, lua.GetFunction("GetItemIdNum").Call(10001)[0]);   // the bag's slots 8 on, not 0-7
        Assert.Equal(23.0, lua["playerData.level"]);
        // A call with no argument must raise a LuaException.
        Assert.Throws<LuaException>(() => lua.GetFunction("GetItemIdNum").Call());
    }

    private static void scenes()
    {
        using var log = new ConfigTests.CaughtConsole();
        SceneManager.CreateStartScene("Launcher");
        new GameObject("Launcher").AddComponent<Launcher>();
        Assert.True(frames(() => GameManagerHotfix.instance != null, 20), "the launcher did not reach the hot-update part\n" + log);
        foreach (var (path, name) in new[] { ("Login", "Login"), ("assets/res/art/scenes/main.unity", "Main") })
        {
            int loaded = 0;
            // The callback hands back the scene's guid; loaded stays 0 until it fires, and the
            // guid it gets must be the one LoadScene returned.
            int guid = SceneLoaderManager.LoadScene(path, true, true, null, g => loaded = g);
            Assert.True(SceneLoaderManager.IsLoading);
            Assert.True(frames(() => loaded != 0, 5), "not loaded: " + path);
            Assert.Equal(guid, loaded);
            Assert.False(SceneLoaderManager.IsLoading);
            Assert.Equal(name, SceneManager.GetActiveScene().name);     // the name LuaManager waits for
        }
        Assert.NotNull(GameManager.Launcher);
    }

    /// <summary>Runs frames until done or the time is up; whether done.</summary>
    private static bool frames(Func<bool> done, double seconds)
    {
        // Each pass ticks one 0.02 s frame and then sleeps 10 ms, so the limit is wall-clock time
        // rather than a frame count; done is first checked after a tick.
        for (DateTime end = DateTime.UtcNow.AddSeconds(seconds); DateTime.UtcNow < end; Thread.Sleep(10))
        {
            PlayerLoopStandIn.Tick(0.02f);
            if (done()) return true;
        }
        return false;
    }
}
