/*
 * A popup for picking one of a character's pets: Open stores the character's uid and the callback,
 * then OnShow resets the selection, wires the buttons and has Com_PetSelect fill its list for that
 * uid. Each selection change in Com_PetSelect is written to m_SelectIndex, which the out button
 * checks before reporting it. The back button reports -1 without looking at the selection.
 * OnDestroy unhooks the select callback and drops the result callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Battle pet command: the character's five pets; the chosen pet is called out to fight, or the
/// fighting pet is called back. The choice goes to the callback as the pet's Index (-1 = call back).
/// </summary>
public class BattlePetPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/battlepanel/battlepetpanel.prefab";

    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public TMPro.TextMeshProUGUI m_Txt_Title;
    public Com_PetSelect m_Com_PetSelect;
    public CustomButton m_Btn_Out;
    public CustomButton m_Btn_Back;
    public CustomButton m_Btn_Close;

    private string m_Uid;
    private Action<int> m_Callback;
    /// <summary>
    /// -1 means nothing chosen; OnShow sets it back each time so an earlier choice is not carried
    /// over.
    /// </summary>
    private int m_SelectIndex = -1;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        // The indexes follow the collector's order in the prefab; a reference of another type
        // turns into null through the as cast.
        m_Btn_Background = objs[0] as Button;
        m_Txt_Title = objs[1] as TMPro.TextMeshProUGUI;
        m_Com_PetSelect = new Com_PetSelect();
        m_Com_PetSelect.InitGeneralObjects(objs[2] as ExportUI);
        m_Btn_Out = objs[3] as CustomButton;
        m_Btn_Back = objs[4] as CustomButton;
        m_Btn_Close = objs[5] as CustomButton;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null;
        m_Txt_Title = null;
        m_Com_PetSelect.ClearGeneralObjects();
        m_Com_PetSelect = null;
        m_Btn_Out = null;
        m_Btn_Back = null;
        m_Btn_Close = null;
    }

    public BattlePetPanel() : base(EUILayer.PopUp, EUIRepelType.None, EUIRepelType.None, 0)
    {
    }

    /// <summary>
    /// Call this instead of the plain Open so OnShow finds the uid and the callback of this
    /// request.
    /// </summary>
    public void Open(string uid, Action<int> callback)
    {
        m_Uid = uid;
        m_Callback = callback;
        Open();
    }

    protected override void OnShow()
    {
        m_SelectIndex = -1;
        m_Txt_Title.text = "宠物";
        m_Btn_Background.onClick.AddListener(Close);
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Out.onClick.AddListener(OnClickOut);
        m_Btn_Back.onClick.AddListener(OnClickBack);
        m_Com_PetSelect.OnChangeSelect = (index) => { m_SelectIndex = index; };
        m_Com_PetSelect.InitPanel(m_Uid);
    }

    protected override void OnDestroy()
    {
        m_Com_PetSelect.OnChangeSelect = null;
        m_Callback = null;
    }

    /// <summary>
    /// Calls out the selected pet; the pet already fighting and an empty choice are refused.
    /// </summary>
    private void OnClickOut()
    {
        if (m_SelectIndex == -1)
        {
            Manager<NotifyManager>.Instance.Tip("请选择宠物", false);
            return;
        }
        PlayerData player = PlayerDataHolder.GetPlayerFromUid(m_Uid);
        // The selection is compared with the character's battlePetID; when no player is found for
        // the uid, this check is skipped.
        if (player != null && player.battlePetID == m_SelectIndex)
        {
            Manager<NotifyManager>.Instance.Tip("该宠物已在战斗中", false);
            return;
        }
        // Copied before Close, since OnDestroy clears m_Callback; the receiver then runs with the
        // popup already closed.
        Action<int> callback = m_Callback;
        int index = m_SelectIndex;
        Close();
        callback?.Invoke(index);
    }

    private void OnClickBack()
    {
        // Copied before Close for the same reason as in OnClickOut.
        Action<int> callback = m_Callback;
        Close();
        callback?.Invoke(-1);
    }
}
