/*
 * Drives the server-selection screen: it lists server groups as toggles, fills up to sixteen
 * server slots for the chosen group, tracks the chosen group and server, and hands off to the role
 * picker. OnShow builds the widget arrays and wires the listeners. A SHOW_ROUTE login event then
 * runs RefreshServer, which restores a saved choice from LoginManager and turns on a group toggle
 * whose listener calls OnClickMenus. Picking a slot runs OnClickServer(int). Enter Game opens
 * SelectPlayerPanel with OnSelectPlayer as its callback, which saves the indices and then either
 * opens character creation or reconnects with the chosen account.
 */
using System;
using DG.Tweening;
using Hotfix;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


/// <summary>
/// 选择线路
/// </summary>
public partial class RouteSelectPanel
{
    public RouteSelectPanel() : base(EUILayer.Bottom, EUIRepelType.None, EUIRepelType.None) { }

    /// <summary>
    /// Group toggles in display order; a toggle's position differs from the group it shows, which
    /// is held in its SignInt.
    /// </summary>
    private CustomToggle[]  m_Tog_Menus;
    private Com_Server[]    m_Com_Servers;

    /// <summary>
    /// m_GroupIndex indexes DataCenterHotfix.serverList.ListServer; m_ServerIndex indexes that
    /// group's Servers, and -1 means no server is chosen.
    /// </summary>
    private int m_GroupIndex;
    private int m_ServerIndex;

    /// <summary>
    /// Status markers indexed by a server's hot value (0 grey, 1 green, 2 orange, 3 red);
    /// m_SelectHot is the one currently shown.
    /// </summary>
    private GameObject[]    m_Hots;
    private GameObject      m_SelectHot;

    protected override void OnShow()
    {
        m_Txt_Title.text        = "服务器";
        m_Txt_Version.text      = string.Format("资源号:{0}",GameManager.curAssetVersion.assetVersion);
        TrustEventHandle(Manager<LoginManager>.Instance.OnEvent.Add(OnEvent));
        TrustEventHandle(SingletonExt<EventCenter>.Instance.EnrerGame.Add(OnEnrerGameEvent));
        m_Btn_Community.onClick.AddListener(OpenQQ);
        m_Btn_Bulletin.onClick.AddListener(OnclickNaticeBtn);
        m_Btn_Homepage.onClick.AddListener(Home);
        m_Btn_Custom.onClick.AddListener(OnClickCustom);
        
        m_Hots = new GameObject[4];
        m_Hots[0] = m_Obj_StatusGrey;
        m_Hots[1] = m_Obj_StatusGreen;
        m_Hots[2] = m_Obj_StatusOrange;
        m_Hots[3] = m_Obj_StatusRed;

        m_Btn_Return.onClick.AddListener(OnClickReturnCallback);
        m_Btn_Select.onClick.AddListener(OnClickServer);
        m_Btn_EnteyGame.onClick.AddListener(OnClickEnterGame);
        m_Btn_Background.onClick.AddListener(OnClickHideServer);
        m_Btn_Close.onClick.AddListener(OnClickHideServer);
        
        m_Tog_Menus = new CustomToggle[] {
            m_Tog_Menu1,m_Tog_Menu2,m_Tog_Menu3,m_Tog_Menu4,m_Tog_Menu5,m_Tog_Menu6,m_Tog_Menu7
        };

        m_Com_Servers = new Com_Server[]
        {
            m_Com_Server1,m_Com_Server2,m_Com_Server3,m_Com_Server4,m_Com_Server5,m_Com_Server6,m_Com_Server7,m_Com_Server8,
            m_Com_Server9,m_Com_Server10,m_Com_Server11,m_Com_Server12,m_Com_Server13,m_Com_Server14,m_Com_Server15,m_Com_Server16
        };
        
        //关联事件
        for (int i = 0; i < m_Tog_Menus.Length; i++)
        {
            // Copies the loop counter so each listener keeps its own toggle position; a for-loop
            // variable is shared by all closures, so without the copy every listener would see 7.
            var index = i;
            m_Tog_Menus[i].onValueChanged.AddListener(
                (bool ison) =>
                {
                    if (ison)
                    {
                        OnClickMenus(index);
                    }
                }
            );
        }

        // Every status marker and the server tag start hidden until OnClickServer picks a server.
        for (int i = 0; i < m_Hots.Length; i++)
        {
            m_Hots[i].gameObject.SetActive(false);
        }
        m_SelectHot = null;
        m_Obj_Mobi.SetActive(false);
    }

    protected override void OnDestroy()
    {
        m_Tog_Menus = null;
        m_Com_Servers = null;

        m_SelectHot = null;
        m_Hots = null;

        // Stops any scale tween still running on the main rect before the reference is dropped.
        m_Tran_Main.DOKill();
        m_Tran_Main = null;
    }

    #region 事件方法

    private void OnEvent(LOGIN_TYPE_EVENT type, object _obj)
    {
        switch (type)
        {
            case LOGIN_TYPE_EVENT.SHOW_ROUTE:
                {
                    SetHide(false);
                    RefreshServer();
                }
                break;
        }
    }

    private void OnEnrerGameEvent(ENRER_GAME_TYPE type)
    {
        switch (type)
        {
            case ENRER_GAME_TYPE.SWITCH_GAME:
                {
                    Manager<LoginManager>.Instance.CloseLoading();
                    Close();
                }
                break;
        }
    }

    private void Home()
    {
        Application.OpenURL("http://www.game-homepage.example");
    }

    private void OpenQQ()
    {
        Application.OpenURL("https://qm.qq.com/cgi-bin/qm/qr?k=YOUR_GROUP_KEY&jump_from=webapi&authKey=YOUR_AUTH_KEY");
    }

    private void OnclickNaticeBtn()
    {
        Manager<LoginManager>.Instance.OpenNoticePanel();
    }

    private void OnClickCustom()
    {
        Application.OpenURL("https://chat.support.example");
    }

    private void OnSelectPlayer(bool flg, int index)
    {
        // Saves the chosen indices both in LoginManager and in PlayerPrefs, as strings, before
        // either branch runs.
        Manager<LoginManager>.Instance.GroupIndex = m_GroupIndex;
        Manager<LoginManager>.Instance.ServerIndex = m_ServerIndex;

        PlayerPrefs.SetString("GroupIndex", m_GroupIndex.ToString());
        PlayerPrefs.SetString("ServerIndex", m_ServerIndex.ToString());
        if (flg)
        {
            UIManager.GetUIPanel<CharacterCreationPanel>().Open(index);
        }
        else
        {
            // For an existing account, copy its credentials from the same Account index the role
            // list was built from, then drop the current connection and reconnect.
            PlayerDataHolder.accountId = DataCenterHotfix.Instance.Account[index].cdkey;
            PlayerDataHolder.accountPwd = DataCenterHotfix.Instance.Account[index].pass;

            NetworkManager.Client.Close();
            Manager<NetManager>.Instance.Connect(null, 0, true);
        }
    }

    #endregion

    #region BUTTON EVENTS

    private void OnClickHideServer()
    {
        m_Obj_Window.gameObject.SetActive(false);
    }

    private void OnClickMenus(int index)
    {
        // Hides all sixteen slots first so slots beyond the new group's server count stay hidden;
        // for example, a group with 5 servers leaves slots 5 to 15 off.
        for (int i = 0; i < m_Com_Servers.Length; i++)
        {
            m_Com_Servers[i].collector.gameObject.SetActive(false);
        }

        // Switching to another group clears the server choice, so Enter Game shows a tip until a
        // server in the new group is picked; re-selecting the same group keeps the choice.
        if (m_Tog_Menus[index].SignInt != m_GroupIndex)
            m_ServerIndex = -1;
        m_GroupIndex = m_Tog_Menus[index].SignInt;
        var group   = DataCenterHotfix.serverList.ListServer[m_GroupIndex];
        PlayerDataHolder.currentServerGroupInfo = group;
        for (int i = 0; i < group.Servers.Count; i++)
        {
            var server  = group.Servers[i];
            m_Com_Servers[i].collector.gameObject.SetActive(true);
            m_Com_Servers[i].SetData(server, i, OnClickServer);
        }
    }

    private void OnClickServer(int index)
    {
        var group   = DataCenterHotfix.serverList.ListServer[m_GroupIndex];
        m_ServerIndex = index;
        var server  = group.Servers[index];

        m_Txt_ServerName.text = group.GroupName + "-" + server.name;

        if (m_SelectHot != null)
            m_SelectHot.SetActive(false);

        // server.hot selects the marker by index, so it has to lie in 0 to 3.
        m_SelectHot = m_Hots[server.hot];
        m_SelectHot.SetActive(true);
        m_Obj_Mobi.SetActive(true);
        // The second tag is shown for every mobiFlag other than 1.
        m_Obj_Budiao.SetActive(server.mobiFlag != 1);

        m_Obj_Window.gameObject.SetActive(false);

        PlayerDataHolder.currentServerInfo = server;
        PlayerDataHolder.currentServerInfo.index = index;
    }

    private void RefreshServer()
    {
        // Discards a saved choice whose group index is -1 or past the end of ListServer, or whose
        // server index is not below that group's server count; for example, a saved group 3 with
        // only 2 groups resets both indices to -1.
        if(Manager<LoginManager>.Instance.GroupIndex == -1 || Manager<LoginManager>.Instance.GroupIndex >= DataCenterHotfix.serverList.ListServer.Count ||
            DataCenterHotfix.serverList.ListServer[Manager<LoginManager>.Instance.GroupIndex].Servers.Count <= Manager<LoginManager>.Instance.ServerIndex)
        {
            Manager<LoginManager>.Instance.GroupIndex = -1;
            Manager<LoginManager>.Instance.ServerIndex = -1;
        }

        if (Manager<LoginManager>.Instance.GroupIndex == -1)
        {
            m_GroupIndex = 0;
            m_ServerIndex = -1;
            m_Txt_ServerName.text = "请选择服务器";
            m_Obj_Window.gameObject.SetActive(false);
        }
        else
        {
            // Restores the saved choice and runs OnClickServer to rebuild the label and markers;
            // m_GroupIndex has to be set before the toggle loop below, which compares against it.
            m_GroupIndex = Manager<LoginManager>.Instance.GroupIndex;
            m_ServerIndex = Manager<LoginManager>.Instance.ServerIndex;
            OnClickServer(m_ServerIndex);
        }

        for (int i = 0; i < m_Tog_Menus.Length; i++)
        {
            m_Tog_Menus[i].gameObject.SetActive(false);
        }

        // type counts the toggles in use, and groups with an empty GroupName get none; for
        // example, names A, empty, B with m_GroupIndex 2 give toggle 0 SignInt 0, toggle 1 SignInt
        // 2, and selected 1.
        int type = 0;
        int selected = 0;
        for (int i = 0; i < DataCenterHotfix.serverList.ListServer.Count; i++)
        {
            var server = DataCenterHotfix.serverList.ListServer[i];
            if (!string.IsNullOrEmpty(server.GroupName))
            {
                m_Tog_Menus[type].gameObject.SetActive(true);
                m_Tog_Menus[type].SignInt       = i;
                m_Tog_Menus[type].Txt_Name.text = server.GroupName;
                m_Tog_Menus[type].Txt_UnName.text = server.GroupName;
                if (i == m_GroupIndex)
                    selected = type;
                type++;
            }
        }
        // Selects the toggle whose SignInt matches the chosen group, or the first toggle if that
        // group is not shown.
        m_Tog_Menus[selected].IsOn = true;
    }

    private void OnClickReturnCallback()
    {
        UIManager.GetUIPanel<LoginPanel>().Open();
        // Hides rather than closes, so a later SHOW_ROUTE event can show the panel again.
        SetHide(true);
    }

    /// <summary>
    /// This parameterless OnClickServer only opens the server window; the overload taking an index
    /// records the choice.
    /// </summary>
    private void OnClickServer()
    {
        m_Obj_Window.gameObject.SetActive(true);

        // Pops the window in from half scale to full over 0.25 s with a slight overshoot;
        // SetUpdate(true) lets it run while Time.timeScale is zero.
        m_Tran_Main.DOScale(1, 0.25f).SetEase(Ease.OutBack).ChangeStartValue(Vector3.one * 0.5f).SetUpdate(true);
    }

    private void OnClickEnterGame()
    {
        // m_ServerIndex is -1 until a server is picked, and again after a group switch.
        if (m_GroupIndex == -1 || m_ServerIndex == -1)
        {
            Manager<NotifyManager>.Instance.Tip("请选择服务器");
            return;
        }

        UIManager.GetUIPanel<SelectPlayerPanel>().Open(OnSelectPlayer);
    }

    #endregion
}
