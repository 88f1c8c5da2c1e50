/*
 * These tests drive the hot-update framework directly and check what ends up on screen. Each case
 * runs in its own load context, so static state such as TestPanel.Log starts empty. They press
 * buttons with TestHost.Command("click <path>"), advance frames with PlayerLoopStandIn.Tick and
 * read text from active objects by path. The cases that open panels call startResources first. The
 * TestPanel subclasses reuse the message box prefab and record every framework call, and the tests
 * compare that log in full.
 */
using System.Collections.Generic;
using Hotfix.Core;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// The hot-update framework: managers, events, the panel life cycle and repel groups
/// through UIManager, and the message box that NotifyManager opens. Each test runs in a fresh load
/// context (TestHost.RunFresh); resources are started the way the launcher starts them.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class FrameworkTests
{
    /// <summary>
    /// Prefix under UIRoot that text() and the click commands build paths from.
    /// </summary>
    private const string Box = "UIRoot/MessageBoxPanel/";

    [Fact]
    public void MessageBoxFromNotifyManagerClosesOnItsButtonsAndCallsBack() => fresh(nameof(messageBox));

    [Fact]
    public void ManagerInitialisesOnce() => fresh(nameof(managerOnce));

    [Fact]
    public void MEventAddsRemovesAndDispatches() => fresh(nameof(events));

    [Fact]
    public void PanelOpensShowsClosesAndDestroysInOrder() => fresh(nameof(panelOrder));

    [Fact]
    public void PanelWithoutItsPrefabStaysClosed() => fresh(nameof(missingPrefab));

    [Fact]
    public void RepelGroupsCloseThePanelTheyRepelAndHideTheHud() => fresh(nameof(repel));

    private static void messageBox()
    {
        startResources();
        int ok = 0, cancel = 0;
        // The title and both button labels are empty, so the panel fills in its defaults. The
        // second call passes labels explicitly.
        Manager<NotifyManager>.Instance.ShowMessageBox("Leave the team?", "", () => ok++, "", "", MessageBoxType.Confirm, () => cancel++);
        Assert.Equal("Leave the team?", text("Txt_ContentClient"));
        Assert.Equal("温馨提示", text("Txt_Title"));                      // empty title: the default caption
        Assert.Equal("确 定", text("Btn_Confirm/Text"));
        // Confirm runs only the first callback, so the counts become (1, 0).
        TestHost.Command("click " + Box + "Btn_Confirm");
        Assert.Equal((1, 0), (ok, cancel));
        Assert.Equal(EUIState.Closed, UIManager.GetUIPanel<MessageBoxPanel>().eUIState);
        // The check comes after a Tick, so anything removed at the end of the frame is gone before
        // the lookup.
        PlayerLoopStandIn.Tick(0.02f);
        Assert.Null(PlayerLoopStandIn.FindActiveByPath("UIRoot/MessageBoxPanel"));
        // the closed box no longer listens (its trusted handle went with it)
        Manager<NotifyManager>.Instance.OnEvent.Dispatch(NOTIFY_TYPE_EVENT.NEW_MESSAGE, null);

        // Btn_Close counts as a cancel: only cancel goes up, giving (1, 1).
        Manager<NotifyManager>.Instance.ShowMessageBox("Again", "Title", () => ok++, "Yes", "No", MessageBoxType.Confirm, () => cancel++);
        Assert.Equal("No", text("Btn_Cancel/Text"));
        TestHost.Command("click " + Box + "Btn_Close");
        Assert.Equal((1, 1), (ok, cancel));
        Assert.Equal(EUIState.Closed, UIManager.GetUIPanel<MessageBoxPanel>().eUIState);
    }

    /// <summary>
    /// Fails with the path when no active object is there; otherwise returns its TMP_Text text.
    /// </summary>
    private static string text(string path)
    {
        GameObject go = PlayerLoopStandIn.FindActiveByPath(Box + path);
        Assert.True(go != null, "not on screen: " + path);
        return go.GetComponent<TMP_Text>().text;
    }

    private static void managerOnce()
    {
        // The first Instance access creates and initialises the manager. Calling Init again must
        // keep the same OnEvent object.
        NotifyManager first = Manager<NotifyManager>.Instance;
        MEvent<NOTIFY_TYPE_EVENT, object> onEvent = first.OnEvent;
        Assert.NotNull(onEvent);
        first.Init();
        Assert.Same(first, Manager<NotifyManager>.Instance);
        Assert.Same(onEvent, Manager<NotifyManager>.Instance.OnEvent);    // OnInit did not run again
    }

    private static void events()
    {
        // Trace of this case. Dispatch(1) logs a1 and b1, where b removes itself, and c1 still
        // runs. After a is removed, Dispatch() passes the default 0, so only c0 is logged. After
        // Destroy, Dispatch(2) adds nothing.
        var ev = MEvent<int>.Create();
        var got = new List<string>();
        var a = ev.Add(x => got.Add("a" + x));
        global::MEventHandle b = null;
        b = ev.Add(x => { got.Add("b" + x); b.Destroy(); });            // leaves while the event runs
        ev.Add(x => got.Add("c" + x));
        ev.Dispatch(1);
        ev.Remove(a);
        ev.Dispatch();                                                    // the default argument
        ev.Destroy();
        ev.Dispatch(2);
        Assert.Equal(new[] { "a1", "b1", "c1", "c0" }, got);
    }

    private static void panelOrder()
    {
        startResources();
        OrderPanel panel = UIManager.GetUIPanel<OrderPanel>();
        // GetUIPanel hands out one instance per panel type.
        Assert.Same(panel, UIManager.GetUIPanel<OrderPanel>());
        // Log trace: Open gives bind and show. UIManager.Update gives update, because OnShow set
        // NeedUpdate. The second Open gives destroy and clear, then bind and show again. Close
        // gives destroy and clear, and the Update after it adds nothing.
        panel.Open();
        GameObject first = panel.gameObject;
        Assert.Same(PlayerLoopStandIn.FindActiveByPath("UIRoot/OrderPanel"), first);
        UIManager.Update();
        panel.Open();                                                     // open again: closed first
        panel.Close();
        UIManager.Update();                                               // closed: no Update
        Assert.Equal(EUIState.Closed, panel.eUIState);
        // After Close the panel drops its object at once, but the old object only reads as null
        // after the next Tick.
        Assert.Null(panel.gameObject);
        PlayerLoopStandIn.Tick(0.02f);
        Assert.True(first == null);
        Assert.Equal(new[] { "OrderPanel bind", "OrderPanel show open Btn_Confirm", "OrderPanel update",
            "OrderPanel destroy Btn_Confirm", "OrderPanel clear", "OrderPanel bind", "OrderPanel show open Btn_Confirm",
            "OrderPanel destroy Btn_Confirm", "OrderPanel clear" }, TestPanel.Log);
    }

    private static void missingPrefab()
    {
        startResources();
        MissingPanel panel = UIManager.GetUIPanel<MissingPanel>();
        // With no prefab, Open binds nothing and leaves the panel Closed. Close and Update on it
        // add nothing to the log.
        panel.Open();                                                     // logs the missing prefab
        Assert.Equal(EUIState.Closed, panel.eUIState);
        Assert.Null(panel.gameObject);
        panel.Close();
        UIManager.Update();
        Assert.Empty(TestPanel.Log);
    }

    private static void repel()
    {
        // The HUD is in Right_Bottom and both full panels are in ALL. Opening full calls the HUD's
        // OnCustomRepel, which hides it. Opening other closes full, because they share a region.
        // Closing other calls OnCustomCancelRepel, which shows the HUD again.
        startResources();
        HudPanel hud = UIManager.GetUIPanel<HudPanel>();
        FullPanel full = UIManager.GetUIPanel<FullPanel>();
        OtherFullPanel other = UIManager.GetUIPanel<OtherFullPanel>();
        hud.Open();
        full.Open();
        Assert.False(hud.gameObject.activeSelf);                         // covered: hidden, still open
        other.Open();
        Assert.Equal(EUIState.Closed, full.eUIState);                    // same region, no own repel: closed
        Assert.False(hud.gameObject.activeSelf);
        other.Close();
        Assert.True(hud.gameObject.activeSelf);                          // nothing covers it any more
        Assert.Equal(EUIState.Open, hud.eUIState);
    }

    /// <summary>Starts the resources as the launcher does once the update is done.</summary>
    private static void startResources()
    {
        bool ready = false;
        // The assert right after Init relies on the callback having run before Init returns.
        ResourceManager.Instance.Init(ok => ready = ok, FileUtil.LoadBytesFromStreamAssets, FileUtil.AssetPath, FileUtil.StreamingPath, GameSetting.Instance.ABInfoFileName);
        Assert.True(ready);
    }

    private static void fresh(string method)
    {
        using var host = new TestHost();
        host.RunFresh(typeof(FrameworkTests), method);
    }

    /// <summary>A panel on the message box's prefab that logs what the framework calls.</summary>
    private abstract class TestPanel : UIPanel, IUIGeneral
    {
        /// <summary>
        /// Shared by every subclass. missingPrefab relies on it starting empty in a fresh context.
        /// </summary>
        internal static readonly List<string> Log = new List<string>();
        private CustomButton m_Btn_Confirm;

        /// <summary>
        /// Every test panel sits in the Top layer with no built-in repel type, so only
        /// customRepelGroupId decides repelling.
        /// </summary>
        protected TestPanel(int repelGroup) : base(EUILayer.Top, EUIRepelType.None)
        {
            customRepelGroupId = repelGroup;
        }

        public virtual string GetResPath() => MessageBoxPanel.RESPATH;
        public void InitGeneralObjects(GameObject collectorObj) => InitGeneralObjects(collectorObj.GetComponent<ReferenceCollector>());

        public void InitGeneralObjects(ReferenceCollector collector)
        {
            // Relies on the prefab's seventh reference being a CustomButton; if it is not, the
            // cast throws.
            m_Btn_Confirm = (CustomButton)collector.ReferenceMap[6];
            Log.Add(GetType().Name + " bind");
        }

        public void ClearGeneralObjects()
        {
            m_Btn_Confirm = null;
            Log.Add(GetType().Name + " clear");
        }

        protected override void OnShow()
        {
            // Records whether the panel is already Open and active when OnShow runs; the expected
            // log says "open" each time.
            Log.Add(GetType().Name + " show " + (eUIState == EUIState.Open && gameObject.activeInHierarchy ? "open " : "closed ") + m_Btn_Confirm.name);
            // Without this, UIManager.Update skips the panel and the single "update" entry would
            // be missing.
            NeedUpdate = true;
        }

        protected override void Update() => Log.Add(GetType().Name + " update");
        /// <summary>
        /// Reading the button name shows that OnDestroy runs before ClearGeneralObjects nulls it,
        /// since it would otherwise throw.
        /// </summary>
        protected override void OnDestroy() => Log.Add(GetType().Name + " destroy " + m_Btn_Confirm.name);
    }

    private sealed class OrderPanel : TestPanel
    {
        public OrderPanel() : base(0) { }
    }

    private sealed class FullPanel : TestPanel
    {
        public FullPanel() : base((int)EUIRepelGroup.ALL) { }
    }

    private sealed class OtherFullPanel : TestPanel
    {
        public OtherFullPanel() : base((int)EUIRepelGroup.ALL) { }
    }

    private sealed class MissingPanel : TestPanel
    {
        public MissingPanel() : base(0) { }
        /// <summary>
        /// No asset exists at this path, so Open cannot load a prefab.
        /// </summary>
        public override string GetResPath() => "assets/res/prefabs/ui/panels/nosuchpanel.prefab";
    }

    /// <summary>A HUD panel that hides when covered, as the first commit's HUD panels do.</summary>
    private sealed class HudPanel : TestPanel
    {
        public HudPanel() : base((int)EUIRepelGroup.Right_Bottom) { }
        /// <summary>
        /// Hides instead of closing, so the HUD stays Open while covered and reappears when the
        /// cover goes.
        /// </summary>
        protected override void OnCustomRepel() => SetActive(false);
        protected override void OnCustomCancelRepel() => SetActive(true);
    }
}
