using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// 启动界面管理: the message box, the linking panel and the update loading panel. They are
/// needed before ResourceManager is ready, so their prefabs come from the package's Resources
/// folder (Application.dataPath + "/Resources"), under a root that survives scene loads.
/// </summary>
public static class GameSeerUIManager
{
    private const string MessageBoxName = "MessageBoxPanel";
    private const string LinkingPanelName = "LinkingPanel";
    private const string UpdateLoadingPanelName = "UpdateLoadingPanel";

    private static Transform m_Root;
    private static AssetBundle m_Bundle;

    private static GameObject m_MessageBox;
    private static TextMeshProUGUI m_TxtTitle;
    private static TextMeshProUGUI m_TxtMsg;
    private static TextMeshProUGUI m_TxtOk;
    private static TextMeshProUGUI m_TxtCancel;
    private static GameObject m_BtnCancel;
    private static Action m_OkAction;
    private static Action m_CancelAction;

    private static GameObject m_LinkingPanel;
    private static UpdateLoadingPanel m_UpdateLoadingPanel;

    /// <summary>
    /// Shows the box (one at a time: a new call replaces the shown text and actions). Either
    /// button closes it, then calls its action. The cancel button shows when there is a cancel
    /// action or showCancel is set.
    /// </summary>
    public static void ShowMessageBox(string msg, Action okAction, Action cancelAction = null, string okText = "确定",
        string cancelText = "取消", string title = "温馨提示", bool showCancel = false)
    {
        if (m_MessageBox == null)
        {
            m_MessageBox = createPanel(MessageBoxName);
            Object[] objs = m_MessageBox.GetComponent<ReferenceCollector>().ReferenceMap;
            m_TxtTitle = objs[0] as TextMeshProUGUI;
            m_TxtMsg = objs[1] as TextMeshProUGUI;
            (objs[2] as Button).onClick.AddListener(() => onMessageBoxClick(m_OkAction));
            m_TxtOk = objs[3] as TextMeshProUGUI;
            (objs[4] as Button).onClick.AddListener(() => onMessageBoxClick(m_CancelAction));
            m_BtnCancel = (objs[4] as Button).gameObject;
            m_TxtCancel = objs[5] as TextMeshProUGUI;
        }
        m_OkAction = okAction;
        m_CancelAction = cancelAction;
        m_TxtTitle.text = title;
        m_TxtMsg.text = msg;
        m_TxtOk.text = okText;
        m_TxtCancel.text = cancelText;
        m_BtnCancel.SetActive(cancelAction != null || showCancel);
        m_MessageBox.SetActive(true);
        m_MessageBox.transform.SetAsLastSibling();
    }

    public static void OpenLinkingPanel()
    {
        if (m_LinkingPanel == null)
        {
            m_LinkingPanel = createPanel(LinkingPanelName);
        }
        m_LinkingPanel.SetActive(true);
    }

    public static void CloseLinkingPanel()
    {
        if (m_LinkingPanel != null)
        {
            m_LinkingPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the panel, or returns the open one.
    /// </summary>
    public static UpdateLoadingPanel OpenUpdateLoadingPanel()
    {
        if (m_UpdateLoadingPanel == null)
        {
            // The panel's Awake binds the prefab's ReferenceCollector, so it is added after the
            // prefab is built.
            m_UpdateLoadingPanel = createPanel(UpdateLoadingPanelName).AddComponent<UpdateLoadingPanel>();
        }
        return m_UpdateLoadingPanel;
    }

    public static void CloseUpdateLoadingPanel()
    {
        if (m_UpdateLoadingPanel != null)
        {
            Object.Destroy(m_UpdateLoadingPanel.gameObject);
            m_UpdateLoadingPanel = null;
        }
    }

    private static void onMessageBoxClick(Action action)
    {
        m_MessageBox.SetActive(false);
        action?.Invoke();
    }

    private static GameObject createPanel(string panelName)
    {
        if (m_Root == null)
        {
            GameObject root = new GameObject("LauncherUI");
            Object.DontDestroyOnLoad(root);
            m_Root = root.transform;
        }
        if (m_Bundle == null)
        {
            m_Bundle = AssetBundle.LoadFromFile(Application.dataPath + "/Resources");
        }
        GameObject panel = Object.Instantiate(m_Bundle.LoadAsset<GameObject>(panelName.ToLowerInvariant() + ".prefab"), m_Root);
        panel.name = panelName;
        panel.SetActive(true);
        return panel;
    }
}
