/*
 * Fetches leaderboard data in two steps and hands the results to LeaderboardPanel. OpenLeaderboard
 * asks for the list of boards. The first such reply is cached in rankListData and immediately
 * triggers a request for the first board's details. Every later reply on any of the four
 * registered protocols either opens the panel or, if it is already open, is dispatched to it.
 */
using System;
using Core;
using Hotfix.Core;
using UnityEngine;

/// <summary>
/// 排行榜服务器返回数据
/// </summary>
public class LeaderboardManager : Manager<LeaderboardManager>
{
    public MEvent<object> OnEvent;
    public Proto_SC_RankList rankListData;//首个排行数据
    protected override void OnInit()
    {
        base.OnInit();
        OnEvent = MEvent<object>.Create();
        // All four protocols share one handler, and every payload is read as Proto_SC_RankList.
        // OnDestroy removes the same four.
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_PLAYER_FUNC, OnRankListCallBack);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_RANKLIST_FUNC, OnRankListCallBack);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_PET_FUNC, OnRankListCallBack);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_LEVEL_FUNC, OnRankListCallBack);

    }

    protected override void OnDestroy()
    {
        OnEvent.Destroy();
        OnEvent = null;
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_PLAYER_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_RANKLIST_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_PET_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_LEVEL_FUNC);
        rankListData = null;
    }

    protected override void OnDisConnect()
    {
        
    }
    
    private void OnRankListCallBack(byte[] rData)
    {
        Proto_SC_RankList rInfo = NetManager.ReadMsg<Proto_SC_RankList>(rData);
        // rankListData is cleared only in OnDestroy, so this step runs once per manager lifetime.
        // A later board-list reply goes straight to the panel.
        if (rankListData == null && rInfo.Type == "排行列表")
        {
            //获取到排行榜数据
            rankListData = rInfo;
            //发送查询当前选择排行榜的具体数据
            Proto_CS_GetRank tempRankCsData = new Proto_CS_GetRank();
            tempRankCsData.Type = "排行信息";
            tempRankCsData.RankId = rInfo.Namelist[0].RankId;
            SendGetRankingData(tempRankCsData);
        }
        else //正常的数据回调  打开界面
        {
            LeaderboardPanel panel = UIManager.GetUIPanel<LeaderboardPanel>();
            if (panel.eUIState != EUIState.Opened)
                panel.Open(rInfo);
            else
                OnEvent.Dispatch(rInfo);
        }
    }

    public void SendGetRankingData(Proto_CS_GetRank rInfo)
    {
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_RANKLIST_FUNC, rInfo);
    }

    public void OpenLeaderboard()
    {
        //发送排行榜请求
        Proto_CS_GetRank tempRankCsData = new Proto_CS_GetRank();
        tempRankCsData.Type = "排行列表";
        SendGetRankingData(tempRankCsData);
    }
}
