/*
 * One layer row of the egg activity, showing the layer number and marking the row when it is the
 * player's current layer. SetData takes a layer config, the current layer and whether claiming is
 * enabled. RefreshItem then fills a pool of reward cells cloned from a template cell. With
 * claiming enabled, clicking a reward on the current layer asks for confirmation and then sends
 * the reward's 1-based position to ActivityManager; on any other layer it only shows a tip. Cloned
 * cells live in m_items and are released in OnClear.
 */
using System;
using System.Collections.Generic;
using cfg;
using cfg.Active;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Com_EasterEggTemplate : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/com_eastereggtemplate.prefab";
    public ReferenceCollector collector;
    public RectTransform m_Tran_ItemGtoup;
    public Com_EasterEggIttem m_Com_EasterEggIttem;
    public TextMeshProUGUI m_Txt_LayerNum;
    public GameObject m_Obj_HighLayer;
    public TextMeshProUGUI m_Txt_HighLayerNum;
    private List<Com_EasterEggIttem> m_items;
    private string m_uid;
    private bool m_isHighLayer;
    private int m_ItemIndex;
    private void OnInit()
    {
        // A value of -1 means no reward has been picked, so the confirm callback sends nothing.
        m_ItemIndex = -1;
        m_items = new List<Com_EasterEggIttem>();
    }

    private void OnClear()
    {
        // Clears each pooled cell. The template cell is cleared separately in ClearGeneralObjects.
        if (m_items != null)
        {
            foreach (var item in m_items)
            {
                item.ClearGeneralObjects();
            }
            m_items.Clear();
            m_items = null;
        }
    }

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
        m_Tran_ItemGtoup = objs[0] as RectTransform;
        m_Com_EasterEggIttem = new Com_EasterEggIttem();
        m_Com_EasterEggIttem.InitGeneralObjects(objs[1] as ExportUI);
        m_Txt_LayerNum = objs[2] as TextMeshProUGUI;
        m_Obj_HighLayer = objs[3] as GameObject;
        m_Txt_HighLayerNum = objs[4] as TextMeshProUGUI;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        this.collector = null;
        m_Tran_ItemGtoup = null;
        m_Com_EasterEggIttem.ClearGeneralObjects();
        m_Com_EasterEggIttem = null;
        m_Txt_LayerNum = null;
        m_Obj_HighLayer = null;
        m_Txt_HighLayerNum = null;

    }

    public void SetData(EasterEggLayerConfig data, bool init, int layer, string kuid)
    {
        m_uid = kuid;
        // The row is the current layer when the config id equals the layer passed in, for example
        // config 3 with layer 3. This flag drives the highlight, the cell effects and whether a
        // click can claim.
        m_isHighLayer = data.Id == layer;
        m_Obj_HighLayer.SetActive(m_isHighLayer);
        m_Txt_LayerNum.text = data.Id.ToString();
        m_Txt_HighLayerNum.text = data.Id.ToString();
        RefreshItem(data.Reward, init);
    }

    private void RefreshItem(List<Award_s> awards, bool init)
    {
        // Every pooled cell is hidden first, so a layer with fewer rewards than the previous one
        // shows no stale cells.
        foreach (var item in m_items)
        {
            item.collector.gameObject.SetActive(false);
        }

        for (int i = 0; i < awards.Count; i++)
        {
            // A copy of i is made for the click closures. The for variable is shared across
            // iterations, so capturing i directly would give every handler the final value.
            var index = i;
            Com_EasterEggIttem template;
            // Reuses a pooled cell when one exists and otherwise clones the template under the
            // item group, so the pool only grows.
            if (m_items.Count > i)
            {
                template = m_items[i];
            }
            else
            {
                template = new Com_EasterEggIttem();
                var go = GameObject.Instantiate(m_Com_EasterEggIttem.collector.gameObject, m_Tran_ItemGtoup);
                template.InitGeneralObjects(go);
                m_items.Add(template);
            }

            template.collector.gameObject.SetActive(true);
            template.m_Img_Effect.gameObject.SetActive(m_isHighLayer);
            var item = template.m_Com_Item;
            // Type 1 is looked up as an item and type 3 as a currency from the currency table.
            // Other types leave the cell's earlier contents in place.
            if (awards[index].Type == 1)
            {
                item.SetDataById(awards[index].Id, awards[index].Count, false);
            }
            else if (awards[index].Type == 3)
            {
                var conf = Manager<ConfigManager>.Instance.GetTbCurrencyTypeConfig().GetOrDefault(awards[index].Id);
                item.SetCurrenyData(conf.Image, awards[index].Count);
            }

            // Cells are reused, so their listeners are cleared here. Otherwise each refresh would
            // stack another handler onto the same button.
            item.m_Button.onClick.RemoveAllListeners();
            if (init)
            {
                item.m_Button.onClick.AddListener(()=> {
                    if (m_isHighLayer)
                    {
                        // Records which reward is being confirmed, for use by
                        // OnMessageBoxCallback.
                        m_ItemIndex = index;
                        // The confirm text names a currency award from the currency table.
                        var name = awards[index].Type == 3 ? Manager<ConfigManager>.Instance.GetTbCurrencyTypeConfig().GetOrDefault(awards[index].Id).Name : Manager<ConfigManager>.Instance.GetTbItemConfig().GetOrDefault(awards[index].Id).Secretname;
                        Manager<NotifyManager>.Instance.ShowMessageBox("确认领取" + name, "", OnMessageBoxCallback, "", "", MessageBoxType.Confirm);
                    }
                    else
                    {
                        Manager<NotifyManager>.Instance.Tip("请在对应层数领取");
                    }
                });
            }
            else
            {
                // Without claiming, only item rewards open a detail view, and currency rewards get
                // no click handler.
                if (awards[index].Type == 1)
                {
                    item.m_Button.onClick.AddListener(() =>
                    {
                        Manager<ItemManager>.Instance.ShowItemTemplate(awards[index].Id, new Vector2(-180, 0), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), null);
                    });
                }
            }
        }
    }


    private void OnMessageBoxCallback()
    {
        if(m_ItemIndex > -1)
        {
            // The position is sent as 1-based, so the third reward at index 2 is sent as 3. A
            // later click before confirming overwrites m_ItemIndex.
            Manager<ActivityManager>.Instance.SendEasterEgg(m_uid, "领取奖励", m_ItemIndex +1, 0);
        }
    }



}
