/*
 * Handles crafting, gem inlay and equipment enhancement requests. Open(int) stores an optional
 * target item id and asks for recipe types. OnRecipeCallback caches the first type list that
 * arrives while the make panel is not disabled, locates the target's tree and child position, and
 * immediately requests that recipe's data; later replies go to the panel or out through OnEvent.
 * IsUseBag and IsPutInBag are read on every SendRecipe call. OnInit builds a gem id to level map
 * from config, and OnDestroy clears all of this state.
 */
using Google.Protobuf.Collections;
using Hotfix.Core;
using UnityEngine;
using System;
using System.Collections.Generic;
using cfg;

public class MakeManager : Manager<MakeManager>
{
    //false放入仓库，true放入背包
    public bool IsPutInBag = true;
    /// <summary>
    /// Sent as ItemCostType: 0 when true, 1 when false. IsPutInBag is likewise sent as
    /// MakeStoreType 0 or 1.
    /// </summary>
    public bool IsUseBag = true;
    public MEvent<MAKE_TYPE_EVENT, object> OnEvent = null;
    public MEvent<MakeViewType, int> OnViewTypeEvent = null;

    /// <summary>
    /// Holds only the first qualifying type list, until OnDestroy nulls it; while it is set, later
    /// replies skip the auto-request step.
    /// </summary>
    public Proto_SC_Recipe listInfo = null;
    /// <summary>
    /// MakeTree indexes listInfo.Data1.List and MakeChild indexes that entry's Data. At 0 and 0 the
    /// first recipe of the first type is requested.
    /// </summary>
    public int MakeTree = 0;
    public int MakeChild = 0;
    /// <summary>
    /// -1 means no target, so OnRecipeCallback keeps the current MakeTree and MakeChild.
    /// </summary>
    private int m_TargetMakeId = -1;

    /// <summary>
    /// Maps a gem item id to its level, counted from 1 by its position in the config list.
    /// </summary>
    public Dictionary<int, int> mAllGemId = null;

    #region 装备与宝石镶嵌

    private List<ItemData> intensifyEquips;

    /// <summary>
    /// Builds a new list on each call, replacing the field. Items qualify when they have config
    /// data, useFlag 1, a type no higher than ITEM_FIST and a quality above zero.
    /// </summary>
    public List<ItemData> GetIntensifyItems(string uid)
    {
        var items = PlayerDataHolder.GetItemDatasFromUid(uid);
        intensifyEquips = new List<ItemData>();
        foreach (var item in items)
        {
            if (item.data != null 
                && item.useFlag==1
                && item.data.Type <= (int)ItemType.ITEM_FIST
                && item.data.Quality > 0)
            {
                intensifyEquips.Add(item);
            }
        }
        return intensifyEquips;
    }

    #endregion


    protected override void OnInit()
    {
        base.OnInit();
        MakeTree = 0;
        MakeChild = 0;
        OnEvent = MEvent<MAKE_TYPE_EVENT, object>.Create();
        OnViewTypeEvent = MEvent<MakeViewType, int>.Create();
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_RECIPE_FUNC, OnRecipeCallback);
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_PRODUCTION_FUNC, OnProductionCallback);
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_GEM_FUNCTION, OnGemStoneCallback);

        InitAllGemId();
    }

    protected override void OnDisConnect()
    {

    }

    protected override void OnDestroy()
    {
        MakeTree = 0;
        MakeChild = 0;
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_RECIPE_FUNC);
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_PRODUCTION_FUNC);
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_GEM_FUNCTION);
        OnEvent.Destroy();
        OnEvent = null;
        OnViewTypeEvent.Destroy();
        OnViewTypeEvent = null;
        listInfo = null;
        mAllGemId.Clear();
        mAllGemId = null;
        m_TargetMakeId = -1;
        if (intensifyEquips != null)
        {
            intensifyEquips.Clear();
            intensifyEquips = null;
        }
    }

    /// <summary>
    /// 制造列表回调
    /// </summary>
    void OnRecipeCallback(byte[] data)
    {
        Proto_SC_Recipe info = NetManager.ReadMsg<Proto_SC_Recipe>(data);
        makePanel makePanel = UIManager.GetUIPanel<makePanel>();
        // The auto-request path runs only for the first "发送类型" reply while the panel is not
        // disabled; every other reply goes straight to display below.
        if (listInfo == null && info.Type == "发送类型" && makePanel.eUIState != EUIState.Disable)
        {
            listInfo = info;
            if (m_TargetMakeId != -1)
            {
                RepeatedField<Proto_RecipeTypeInfo> ric = listInfo.Data1.List;
                bool isExit = false;
                // Searches types in order and stops at the first entry whose Index equals the
                // target. For example, a match at the second entry of the third type gives
                // MakeTree 2 and MakeChild 1. With no match, the previous positions are kept.
                for (int i = 0; i < ric.Count; i++) {
                    var cs = ric[i].Data;
                    for (int j = 0; j < cs.Count; j++)
                    {
                        if (cs[j].Index == m_TargetMakeId)
                        {
                            MakeTree = i;
                            MakeChild = j;
                            isExit = true;
                            break;
                        }
                    }
                    if (isExit)
                    {
                        break;
                    }
                }
                // Reset so that only this Open call's target is searched for.
                m_TargetMakeId = -1;
            }
            // The target is matched by Index, but the recipe is requested by the selected entry's
            // Id. Returning here means the type list itself is not shown until the data reply
            // arrives.
            SendRecipe("获取数据", info.KUid, listInfo.Data1.List[MakeTree].Data[MakeChild].Id);
            return;
        }
        if (makePanel.eUIState != EUIState.Disable)
        {
            makePanel.Open(info, MakeViewType.Make);
        }
        else
        {
            OnEvent.Dispatch(MAKE_TYPE_EVENT.RECIPE, info);
        }
    }

    private void OnProductionCallback(byte[] data)
    {
        Proto_SC_Production info = NetManager.ReadMsg<Proto_SC_Production>(data);
        OnEvent.Dispatch(MAKE_TYPE_EVENT.PRODUCTION, info);
    }

    /// <summary>
    /// Opens the panel directly with a view type and index, without any server request.
    /// </summary>
    public void Open(MakeViewType rType, int rIndex = -1)
    {
        var panel = UIManager.GetUIPanel<makePanel>();
        panel.Open(rType, rIndex);
    }

    public void Open(int targetItemId = -1)
    {
        m_TargetMakeId = targetItemId;
        SendRecipe("获取类型", PlayerDataHolder.SelectPlayerUid);
    }

    public void SendRecipe(string type, string KUid, int id = 0, int haveitemindex = -1, int qulityItem = -1, int perfectItem = -1, int num = 0, int quality = -1)
    {
        Proto_CS_Recipe proto = new Proto_CS_Recipe();
        proto.Type = type;
        proto.Id = id;
        proto.Haveitemindex = haveitemindex;
        proto.Num = num;
        proto.ItemCostType = IsUseBag ? 0 : 1;
        proto.MakeStoreType = IsPutInBag ? 0 : 1;
        proto.QualityItemIndex = qulityItem;
        proto.FirstGoodIndex = perfectItem;
        proto.GetQuality = quality;
        proto.KUid = KUid;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_RECIPE_FUNC, proto);
    }

    public void SendProduction(string type, string KUid, int haveitemindex = -1, int haveitemindex2 = -1, int haveitemindex3 = -1, int flg = 0)
    {
        Proto_CS_Production proto = new Proto_CS_Production();
        proto.Type = type;
        proto.Haveitemindex = haveitemindex;
        proto.Haveitemindex2 = haveitemindex2;
        proto.Haveitemindex3 = haveitemindex3;
        proto.Flg = flg;
        proto.KUid = KUid;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_PRODUCTION_FUNC, proto);
    }

    #region 宝石镶嵌

    /// <summary>
    /// 初始化全部宝石Id
    /// </summary>
    private void InitAllGemId()
    {
        // Reads the gem level config. For example, Lvids [101, 102, 103] gives 101→1, 102→2 and
        // 103→3. An id seen in an earlier row keeps its first level.
        var items = Manager<ConfigManager>.Instance.GetTbGemLvIdsConfig().DataList;
        if (mAllGemId == null)
        {
            mAllGemId = new Dictionary<int, int>();
        }
        else
        {
            mAllGemId.Clear();
        }
        for (int i = 0; i < items.Count; i++)
        {
            var itemIds = items[i].Lvids;
            for (int j = 0; j < itemIds.Count; j++)
            {
                if (!mAllGemId.ContainsKey(itemIds[j]))
                {
                    mAllGemId.Add(itemIds[j], j + 1); //解锁等级从1开始(j+1)
                }
            }
        }
    }

    /// <summary>
    /// Gem replies are parsed as Proto_SC_Production; only the "宝石更新" type is dispatched and every
    /// other type is dropped.
    /// </summary>
    private void OnGemStoneCallback(byte[] data)
    {
        Proto_SC_Production info = NetManager.ReadMsg<Proto_SC_Production>(data);
        if (info.Type == "宝石更新")
        {
            OnEvent.Dispatch(MAKE_TYPE_EVENT.GEMSTONE, info);
        }
    }

    public void SendGemMessage(string type, int gemId, string uid)
    {
        Proto_CS_GemFunction proto = new Proto_CS_GemFunction();
        proto.Type = type;
        proto.KUid = uid;
        proto.Id = gemId;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_GEM_FUNCTION, proto);
    }

    /// <summary>
    /// type 强化 精通
    /// gird 0装备仓库 1身上
    /// </summary>
    public void SendIntensifyMessage(string type,string uid,int gird)
    {
        Proto_CS_EquipForce proto = new Proto_CS_EquipForce();
        proto.Type = type;
        proto.Gird = gird;
        proto.KUid = uid;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_EQUIP_FORCE_FUNC, proto);
    }

    #endregion
}
