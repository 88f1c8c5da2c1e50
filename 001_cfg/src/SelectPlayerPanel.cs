/*
 * Shows up to five account roles and reports the player's pick back to whoever opened the panel.
 * Open(callback) stores the callback before calling Open, so OnShow can fill the role slots from
 * DataCenterHotfix.Instance.Account. Each slot's selection goes through OnSelectPlayer, which
 * forwards to the callback and closes the panel.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


/// <summary>
/// 选择角色
/// </summary>
public partial class SelectPlayerPanel
{
    public SelectPlayerPanel() : base(EUILayer.Middle, EUIRepelType.None, EUIRepelType.None) { }

    private Com_RoleList[]  m_Com_Roles;
    private Action<bool,int>    m_Callback;

    public void Open(Action<bool, int> _callback)
    {
        m_Callback  = _callback;
        this.Open();
    }

    protected override void OnShow()
    {
        m_Com_Roles = new Com_RoleList[] { m_Com_Role1, m_Com_Role2, m_Com_Role3, m_Com_Role4, m_Com_Role5 };
        m_Btn_Background.onClick.AddListener(Close);
        m_Btn_Close.onClick.AddListener(Close);

        for (int i = 0; i < m_Com_Roles.Length; i++)
        {
            m_Com_Roles[i].collector.gameObject.SetActive(false);
        }

        var count   = DataCenterHotfix.Instance.Account.Count;
        if (count > 5)
            count = 5;

        var flg     = false;
        for (int i = 0; i < count; i++)
        {
            m_Com_Roles[i].collector.gameObject.SetActive(true);
            var _flg    = m_Com_Roles[i].SetData(DataCenterHotfix.Instance.Account[i], i, OnSelectPlayer);
            if (!_flg)
            {
                flg     = true;
                break;
            }
        }

        // When fewer than five accounts were filled and no slot returned false, the next slot is
        // shown with null data; for example, three accounts give an extra slot at index 3 and
        // leave slot 4 hidden.
        if (count != 5 && flg == false)
        {
            m_Com_Roles[count].collector.gameObject.SetActive(true);
            m_Com_Roles[count].SetData(null, count, OnSelectPlayer);
        }
    }

    protected override void OnDestroy()
    {
        m_Callback  = null;
        m_Com_Roles = null;
    }

    private void OnSelectPlayer(bool flg, int index)
    {
        m_Callback?.Invoke(flg, index);
        Close();
    }
}
