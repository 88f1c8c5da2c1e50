/*
 * Panel on the upper UI layer that shows how much offline-battle time one character has left and
 * sends the offline battle request for it. Open stores the uid before showing, and OnShow wires
 * the buttons and subscribes to player data changes. Refresh redraws the time whenever that uid's
 * data changes.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Offline battle setup: shows the character's remaining offline-battle time and sets the offline
/// command for it.
/// </summary>
public class battleOffLineSetup : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/battleofflinesetup.prefab";

    public ReferenceCollector collector;
    public CustomButton m_Btn_Bg;
    public TextMeshProUGUI m_Txt_Title;
    public TextMeshProUGUI m_Txt_Time;
    public CustomButton m_Btn_Close;
    public CustomButton m_Btn_Confirm;

    private string m_Uid;

    public battleOffLineSetup() : base(EUILayer.Upper) { }

    public string GetResPath() { return RESPATH; }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector rc = collectorObj.GetComponent<ReferenceCollector>();
        if (rc != null) InitGeneralObjects(rc);
    }

    /// <summary>
    /// ReferenceMap order must match the prefab: 0 background button, 1 title, 2 time text, 3 close
    /// button, 4 confirm button. An entry of the wrong type becomes null through the as casts.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        Object[] refs = collector.ReferenceMap;
        m_Btn_Bg = refs[0] as CustomButton;
        m_Txt_Title = refs[1] as TextMeshProUGUI;
        m_Txt_Time = refs[2] as TextMeshProUGUI;
        m_Btn_Close = refs[3] as CustomButton;
        m_Btn_Confirm = refs[4] as CustomButton;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Bg = null;
        m_Txt_Title = null;
        m_Txt_Time = null;
        m_Btn_Close = null;
        m_Btn_Confirm = null;
    }

    /// <summary>
    /// The uid is stored before base.Open so OnShow shows that character.
    /// </summary>
    public void Open(string uid)
    {
        m_Uid = uid;
        base.Open();
    }

    protected override void OnShow()
    {
        m_Txt_Title.text = "离线战斗";
        m_Btn_Bg.onClick.AddListener(Close);
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Confirm.onClick.AddListener(OnClickConfirm);
        PlayerDataHolder.OnPlayerDataChanged += OnPlayerDataChanged;
        Refresh();
    }

    protected override void OnDestroy()
    {
        PlayerDataHolder.OnPlayerDataChanged -= OnPlayerDataChanged;
    }

    /// <summary>
    /// Changes to other characters' data are ignored.
    /// </summary>
    private void OnPlayerDataChanged(string uid)
    {
        if (uid == m_Uid)
        {
            Refresh();
        }
    }

    /// <summary>
    /// Offline time is kept in minutes.
    /// </summary>
    private void Refresh()
    {
        var player = PlayerDataHolder.GetPlayerFromUid(m_Uid);
        // A missing player shows zero time. For 135 minutes the text shows 2 hours and 15 minutes,
        // from 135 / 60 and 135 % 60.
        int minutes = player != null ? player.offLineTime : 0;
        m_Txt_Time.text = string.Format("剩余离线时间: {0}小时{1}分钟", minutes / 60, minutes % 60);
    }

    private void OnClickConfirm()
    {
        // Sends the request for the stored uid, then closes the panel.
        Manager<RoleManager>.Instance.SendOfflineBattle(m_Uid);
        Close();
    }
}
