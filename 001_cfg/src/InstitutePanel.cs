/*
 * Shows a monster-breeding panel for a selected player. Open stores the server reply and copies
 * its item list, then OnShow wires the buttons, fills the value bar and the three item slots, and
 * starts the player selector. Every button sends a request through
 * ActivityManager.SendMonsterBreedMsg, keyed by the current uid in m_Uid. Replies return as
 * MONSTER_BREED activity events, which replace m_Items and redraw. openPanel is true only while
 * the first OnShow runs, so a selector callback made during that time does not re-request data
 * that Open already supplied.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;

    public class InstitutePanel : UIPanel, IUIGeneral
    {
        public const string RESPATH = "assets/res/prefabs/ui/panels/institutepanel.prefab";

        public ReferenceCollector collector;
        public Button m_Btn_Background;
        public TMPro.TextMeshProUGUI m_Txt_Title;
        public GameObject m_Obj_Default;
        public Slider m_USld_SphericalBat;
        public TMPro.TextMeshProUGUI m_Txt_Value;
        public CustomButton m_Btn_Tips;
        public Com_Item m_Com_Item1;
        public Com_Item m_Com_Item2;
        public Com_Item m_Com_Item3;
        public CustomButton m_Btn_Cultivate;
        public CustomButton m_Btn_GetPet;
        public CustomButton m_Btn_Close;
        public Com_Mulit m_Com_Mulit;
        public Com_Currency m_Currency;
        public GameObject m_Obj_TabList;
        public CustomToggle m_Tog_Tab_1;
        public CustomToggle m_Tog_Tab_2;
        public CustomToggle m_Tog_Tab_3;
        public CustomToggle m_Tog_Tab_4;
        public CustomToggle m_Tog_Tab_5;
        public GameObject m_Obj_ActivityTips;
        public Button m_Btn_Bg;
        public TMPro.TextMeshProUGUI m_Txt_Message;

        private Proto_SC_MonsterBreed m_Info;
        private string m_Uid;
        private Com_Item[] m_itemBtn;
        private bool openPanel;
        private MEventHandle m_Event;
        private List<Proto_ItemData> m_Items;

        public string GetResPath()
        {
            return RESPATH;
        }

        public void InitGeneralObjects(GameObject collectorObj)
        {
            ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
            if (collector != null)
                InitGeneralObjects(collector);
        }

        /// <summary>
        /// Binds each field by its fixed position in the collector's ReferenceMap, so indices 0 to
        /// 22 must match the order of the prefab's collector. A slot of the wrong type yields null
        /// from the as-cast rather than throwing. The Com_ wrappers are created here and bound to
        /// their own ExportUI.
        /// </summary>
        public void InitGeneralObjects(ReferenceCollector collector)
        {
            this.collector = collector;
            Object[] objs = collector.ReferenceMap;
            m_Btn_Background = objs[0] as Button;
            m_Txt_Title = objs[1] as TMPro.TextMeshProUGUI;
            m_Obj_Default = objs[2] as GameObject;
            m_USld_SphericalBat = objs[3] as Slider;
            m_Txt_Value = objs[4] as TMPro.TextMeshProUGUI;
            m_Btn_Tips = objs[5] as CustomButton;
            m_Com_Item1 = new Com_Item();
            m_Com_Item1.InitGeneralObjects(objs[6] as ExportUI);
            m_Com_Item2 = new Com_Item();
            m_Com_Item2.InitGeneralObjects(objs[7] as ExportUI);
            m_Com_Item3 = new Com_Item();
            m_Com_Item3.InitGeneralObjects(objs[8] as ExportUI);
            m_Btn_Cultivate = objs[9] as CustomButton;
            m_Btn_GetPet = objs[10] as CustomButton;
            m_Btn_Close = objs[11] as CustomButton;
            m_Com_Mulit = new Com_Mulit();
            m_Com_Mulit.InitGeneralObjects(objs[12] as ExportUI);
            m_Currency = new Com_Currency();
            m_Currency.InitGeneralObjects(objs[13] as ExportUI);
            m_Obj_TabList = objs[14] as GameObject;
            m_Tog_Tab_1 = objs[15] as CustomToggle;
            m_Tog_Tab_2 = objs[16] as CustomToggle;
            m_Tog_Tab_3 = objs[17] as CustomToggle;
            m_Tog_Tab_4 = objs[18] as CustomToggle;
            m_Tog_Tab_5 = objs[19] as CustomToggle;
            m_Obj_ActivityTips = objs[20] as GameObject;
            m_Btn_Bg = objs[21] as Button;
            m_Txt_Message = objs[22] as TMPro.TextMeshProUGUI;
        }

        /// <summary>
        /// Must run after InitGeneralObjects, because it calls ClearGeneralObjects on the
        /// sub-component wrappers, and those wrappers are null until then.
        /// </summary>
        public void ClearGeneralObjects()
        {
            collector = null;
            m_Btn_Background = null;
            m_Txt_Title = null;
            m_Obj_Default = null;
            m_USld_SphericalBat = null;
            m_Txt_Value = null;
            m_Btn_Tips = null;
            m_Com_Item1.ClearGeneralObjects();
            m_Com_Item1 = null;
            m_Com_Item2.ClearGeneralObjects();
            m_Com_Item2 = null;
            m_Com_Item3.ClearGeneralObjects();
            m_Com_Item3 = null;
            m_Btn_Cultivate = null;
            m_Btn_GetPet = null;
            m_Btn_Close = null;
            m_Com_Mulit.ClearGeneralObjects();
            m_Com_Mulit = null;
            m_Currency.ClearGeneralObjects();
            m_Currency = null;
            m_Obj_TabList = null;
            m_Tog_Tab_1 = null;
            m_Tog_Tab_2 = null;
            m_Tog_Tab_3 = null;
            m_Tog_Tab_4 = null;
            m_Tog_Tab_5 = null;
            m_Obj_ActivityTips = null;
            m_Btn_Bg = null;
            m_Txt_Message = null;
        }

        /// <summary>
        /// Sits on the Bell layer and closes all other panels when shown, with custom repel group
        /// 511, the same group that hpMpPoolPanel uses.
        /// </summary>
        public InstitutePanel() : base(EUILayer.Bell, EUIRepelType.CLOSE_ALL, EUIRepelType.None)
        {
            customRepelGroupId = 511;
        }

        /// <summary>
        /// Copies info.List into a List so that later events can swap in a fresh copy. openPanel is
        /// raised before Open() so the first OnShow can tell it is the initial show.
        /// </summary>
        public void Open(Proto_SC_MonsterBreed info)
        {
            m_Info = info;
            openPanel = true;
            m_Items = info.List.ToList();
            Open();
        }

        protected override void OnShow()
        {
            // The handle is kept so that OnDestroy can unsubscribe from the ActivityManager event.
            m_Event = Manager<ActivityManager>.Instance.OnEvent.Add(OnEvent);
            m_Btn_Background.onClick.AddListener(Close);
            m_Btn_Close.onClick.AddListener(Close);
            m_Btn_Bg.onClick.AddListener(() =>
            {
                m_Obj_ActivityTips.SetActive(false);
            });
            m_Btn_Tips.onClick.AddListener(OnClickTipsBtn);
            m_Txt_Title.text = "魔物研究所";
            m_Btn_Cultivate.onClick.AddListener(() =>
            {
                Manager<ActivityManager>.Instance.SendMonsterBreedMsg("一键培养", m_Uid, -1);
            });
            m_Btn_GetPet.onClick.AddListener(() =>
            {
                Manager<ActivityManager>.Instance.SendMonsterBreedMsg("孕育宠物", m_Uid, -1);
            });
            // Slot i pairs with m_Items[i], so the slot order here must match the server list
            // order.
            m_itemBtn = new Com_Item[] { m_Com_Item1, m_Com_Item2, m_Com_Item3 };
            for (int i = 0; i < m_itemBtn.Length; i++)
            {
                // Copies the loop variable so each click closure keeps its own slot. Capturing i
                // instead would leave every closure reading 3 after the loop, which indexes past
                // the list.
                int index = i;
                m_itemBtn[i].Button.onClick = (GameObject obj) =>
                {
                    Proto_ItemData item = m_Items[index];
                    // A slot the player has none of (Pile 0) opens the item info popup, centred
                    // with pivot 0.5/0.5, instead of sending. For example, Pile 0 shows the info
                    // and Pile 2 sends the single-cultivate message with item.Id.
                    if (item.Pile < 1)
                    {
                        Manager<ItemManager>.Instance.ShowItem(
                            m_Items[index],
                            Vector2.zero,
                            new Vector2(0.5f, 0.5f),
                            new Vector2(0.5f, 0.5f),
                            ITEM_INFO_PANEL_TYPE.NONE
                        );
                        return;
                    }
                    Manager<ActivityManager>.Instance.SendMonsterBreedMsg("单个培养", m_Uid, item.Id);
                };
            }
            m_Txt_Message.text = m_Info.Msg;
            // Draws from the reply passed to Open before the selector starts, so the first frame
            // shows data without waiting on a request.
            RefreshUI(m_Info);
            m_Com_Mulit.Init(OnChangePlayer, "", true);
            // From here on, any uid change from the selector triggers a fresh data request.
            openPanel = false;
        }

        protected override void OnDestroy()
        {
            Manager<ActivityManager>.Instance.OnEvent.Remove(m_Event);
            m_Event = null;
            m_Items.Clear();
            m_Items = null;
        }

        private void OnClickTipsBtn()
        {
            m_Obj_ActivityTips.SetActive(true);
        }

        private void RefreshUI(Proto_SC_MonsterBreed info)
        {
            // Renders "Value/Max" inside a colour tag. For example, Value 30 and Max 100 give
            // "30/100".
            m_Txt_Value.text = string.Format("当前值：<color=#CCCC00>{0}/{1}</color>", info.Value, info.Max);
            // maxValue is set before value because Slider clamps value to its range. Setting value
            // first against an older, smaller max would cut it down.
            m_USld_SphericalBat.maxValue = info.Max;
            m_USld_SphericalBat.value = info.Value;
            // Reads info.List directly by slot index, so the reply must hold at least three
            // entries.
            for (int i = 0; i < m_itemBtn.Length; i++)
            {
                m_itemBtn[i].SetDataWithColor(info.List[i].Id, info.List[i].Pile, 1);
            }
        }

        /// <summary>
        /// Always records the uid and updates the currency display. The data request is skipped
        /// during the first show, since Open already delivered that player's data.
        /// </summary>
        private void OnChangePlayer(string uid)
        {
            m_Uid = uid;
            if (!openPanel)
                Manager<ActivityManager>.Instance.SendMonsterBreedMsg("获取数据", uid, -1);
            m_Currency.SetUid(uid);
        }

        /// <summary>
        /// Ignores other event types. Replacing m_Items makes the click handlers use the newest
        /// pile counts.
        /// </summary>
        private void OnEvent(ACTIVITY_TYPE_EVENT type, object obj)
        {
            if (type == ACTIVITY_TYPE_EVENT.MONSTER_BREED)
            {
                var info = obj as Proto_SC_MonsterBreed;
                m_Items = info.List.ToList();
                RefreshUI(info);
            }
        }
    }
