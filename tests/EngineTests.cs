using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The engine stand-in's behaviour that the program's flow rests on: the player loop's
/// messages, coroutines, Instantiate, and a prefab view bound by a first-commit panel. Each test runs
/// in a fresh load context (TestHost.RunFresh), so the engine's statics start clean.
/// </summary>
[Collection(nameof(LauncherCollection))]
public class EngineTests
{
    [Fact]
    public void PlayerLoopCallsTheMessagesInTheEngineOrder() => fresh(nameof(messageOrder));

    [Fact]
    public void CoroutinesRunNestedEnumeratorsAndWaitForSeconds() => fresh(nameof(coroutines));

    [Fact]
    public void InstantiateRepointsReferencesInsideTheClone() => fresh(nameof(instantiate));

    [Fact]
    public void MessageBoxPrefabViewBindsThroughThePanelsInitGeneralObjects() => fresh(nameof(prefabView));

    private static void messageOrder()
    {
        var go = new GameObject("A");
        go.SetActive(false);
        go.AddComponent<Recorder>();
        Assert.Empty(Recorder.Log);                    // an inactive object's behaviour waits for activation
        go.SetActive(true);
        PlayerLoopStandIn.Tick(0.02f);
        PlayerLoopStandIn.Tick(0.02f);
        go.SetActive(false);
        PlayerLoopStandIn.Tick(0.02f);                 // inactive: no Update
        go.SetActive(true);
        Object.Destroy(go);
        Assert.False(go == null);                      // Destroy waits for the end of the frame
        PlayerLoopStandIn.Tick(0.02f);
        Assert.True(go == null);
        Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "Update", "LateUpdate", "OnDisable",
            "OnEnable", "Update", "LateUpdate", "OnDisable", "OnDestroy" }, Recorder.Log);
    }

    private static void coroutines()
    {
        Recorder r = new GameObject("A").AddComponent<Recorder>();
        r.StartCoroutine(outer());
        Assert.Equal(new[] { "outer", "inner 1" }, s_Steps);   // runs at once up to the first yield
        PlayerLoopStandIn.Tick(0.02f);
        Assert.Equal(new[] { "outer", "inner 1", "inner 2", "after inner" }, s_Steps);
        for (int i = 0; i < 4; i++) PlayerLoopStandIn.Tick(0.02f);
        Assert.Equal(4, s_Steps.Count);                        // 0.08 s of 0.1 s
        PlayerLoopStandIn.Tick(0.02f);
        PlayerLoopStandIn.Tick(0.02f);
        Assert.Equal("after wait", s_Steps[4]);

        // a coroutine stops for good when its object is deactivated
        s_Steps.Clear();
        r.StartCoroutine(outer());
        r.gameObject.SetActive(false);
        r.gameObject.SetActive(true);
        for (int i = 0; i < 10; i++) PlayerLoopStandIn.Tick(0.02f);
        Assert.Equal(new[] { "outer", "inner 1" }, s_Steps);
    }

    private static readonly List<string> s_Steps = new List<string>();

    private static IEnumerator outer()
    {
        s_Steps.Add("outer");
        yield return inner();
        s_Steps.Add("after inner");
        yield return new WaitForSeconds(0.1f);
        s_Steps.Add("after wait");
    }

    private static IEnumerator inner()
    {
        s_Steps.Add("inner 1");
        yield return null;
        s_Steps.Add("inner 2");
    }

    private static void instantiate()
    {
        var root = new GameObject("Root");
        var icon = new GameObject("Icon");
        icon.transform.SetParent(root.transform, false);
        var label = new GameObject("Label");
        label.transform.SetParent(root.transform, false);
        TextMeshProUGUI text = label.AddComponent<TextMeshProUGUI>();
        var outside = new GameObject("Outside");
        ReferenceCollector rc = root.AddComponent<ReferenceCollector>();
        rc.ReferenceMap = new Object[] { icon, text, outside };

        GameObject copy = Object.Instantiate(root);
        ReferenceCollector crc = copy.GetComponent<ReferenceCollector>();
        Assert.Equal("Root(Clone)", copy.name);
        Assert.NotSame(rc.ReferenceMap, crc.ReferenceMap);
        Assert.Same(copy.transform.Find("Icon").gameObject, crc.ReferenceMap[0]);   // inside the tree: the copy's
        Assert.Same(copy.transform.Find("Label").GetComponent<TextMeshProUGUI>(), crc.GetComponent<TextMeshProUGUI>("Label"));
        Assert.Same(outside, crc.ReferenceMap[2]);                                   // outside: the same object
        Assert.Same(icon, rc.ReferenceMap[0]);                                       // the original keeps its own
        Assert.Same(text, rc.GetComponent<TextMeshProUGUI>("Label"));
    }

    private static void prefabView()
    {
        GameObject prefab = AssetBundle.LoadFromFile(Application.dataPath).LoadAsset<GameObject>(MessageBoxPanel.RESPATH);
        Assert.DoesNotContain(prefab, PlayerLoopStandIn.AllGameObjects());          // a template, out of the scene
        GameObject go = Object.Instantiate(prefab);
        var panel = new MessageBoxPanel();
        panel.InitGeneralObjects(go);

        Assert.Same(go.GetComponent<ReferenceCollector>(), panel.collector);
        bound(go, "Btn_Bg", panel.m_Btn_Bg);
        bound(go, "Txt_Title", panel.m_Txt_Title);
        bound(go, "Btn_Close", panel.m_Btn_Close);
        bound(go, "Txt_ContentSever", panel.m_Txt_ContentSever);
        bound(go, "Txt_ContentClient", panel.m_Txt_ContentClient);
        bound(go, "Btn_Cancel", panel.m_Btn_Cancel);
        bound(go, "Btn_Confirm", panel.m_Btn_Confirm);
        bound(go, "Rollv_Consume", panel.m_Rollv_Consume);
        // the nested widgets bind the ExportUI slots of the copy
        bound(go, "Com_Item", panel.m_Com_Item.collector);
        bound(go, "Com_Item/Btn_Detial", panel.m_Com_Item.m_Btn_Detial);
        Assert.Same(go.transform.Find("Com_Item/Obj_Select").gameObject, panel.m_Com_Item.m_Obj_Select);
        bound(go, "Com_Money1/Txt_Money", panel.m_Com_Money1.m_Txt_Money);
    }

    /// <summary>The field holds the component of its type on the object at that path of the copy.</summary>
    private static void bound(GameObject root, string path, Component field)
    {
        Assert.NotNull(field);
        Assert.Same(root.transform.Find(path).GetComponent(field.GetType()), field);
    }

    private static void fresh(string method)
    {
        using var host = new TestHost();
        host.RunFresh(typeof(EngineTests), method);
    }

    /// <summary>Logs the messages the player loop sends it.</summary>
    private sealed class Recorder : MonoBehaviour
    {
        internal static readonly List<string> Log = new List<string>();
        private void Awake() { Log.Add("Awake"); }
        private void OnEnable() { Log.Add("OnEnable"); }
        private void Start() { Log.Add("Start"); }
        private void Update() { Log.Add("Update"); }
        private void LateUpdate() { Log.Add("LateUpdate"); }
        private void OnDisable() { Log.Add("OnDisable"); }
        private void OnDestroy() { Log.Add("OnDestroy"); }
    }
}
