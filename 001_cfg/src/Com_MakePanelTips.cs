/*
 * Shows a secondary tips popup of the make panel, with a title and a message placed at a chosen
 * position. Binding the collector's references also wires the background button to deactivate the
 * collector's GameObject, so a click on the background hides the popup. SetData and SetPosition
 * need InitGeneralObjects to have run first.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 文件名: Com_MakePanelTips.cs
/// 文件描述:打造二级tips
/// </summary>
public class Com_MakePanelTips : IUIGeneral
{
    #region Constant
    public const string RESPATH = "assets/res/prefabs/ui/panels/makepanel/com_makepaneltips.prefab";
    #endregion
    #region Field
    #endregion
    #region Property
    #endregion
    
    private void OnInit()
    {
        // Added on every InitGeneralObjects call, so binding the same collector twice adds a
        // second identical listener.
        m_Btn_Background.onClick.AddListener(ThisClose);
    }

    private void OnClear()
    {
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public ReferenceCollector collector;
    #region UI
    public Button m_Btn_Background;
    public RectTransform m_Tran_Main;
    public TextMeshProUGUI m_Txt_Title;
    public TextMeshProUGUI m_Txt_Message;
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // References are read by position: 0 background button, 1 main rect, 2 title, 3 message.
        UnityEngine.Object[] objs = collector.ReferenceMap;
        m_Btn_Background = objs[0] as UnityEngine.UI.Button;
        m_Tran_Main = objs[1] as UnityEngine.RectTransform;
        m_Txt_Title = objs[2] as TMPro.TextMeshProUGUI;
        m_Txt_Message = objs[3] as TMPro.TextMeshProUGUI;
        OnInit();
    }
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Btn_Background = null;
        m_Tran_Main = null;
        m_Txt_Title = null;
        m_Txt_Message = null;
    }

    #endregion

    public void SetData(string Title,string Message)
    {
        m_Txt_Title.text = Title;
        m_Txt_Message.text = Message;
    }

    public void SetPosition(Vector2 pos)
    {
        // anchoredPosition is measured from the rect's anchors, so pos is in the parent's anchor
        // space, not screen pixels.
        m_Tran_Main.anchoredPosition = pos;
    }

    private void ThisClose()
    {
        // Only deactivates the object. Every field stays bound, so the popup can be filled and
        // shown again.
        collector.gameObject.SetActive(false);
    }
}
