/*
 * Drives the main player's sidebar HUD: HP and MP bars, the battle pet's bars and head, a row of
 * buff icons, and a card-time countdown. OnShow subscribes to PlayerDataHolder, RoleManager and
 * red-dot events, builds a paused slide tween and a timer, then pulls the current player, pet and
 * buff data once. Buff data flows from RoleManager.m_buffInfo through RefreshBuff into
 * refreshBuffConnect, which reuses or clones icon instances. Update counts timed buffs down and
 * sends a buff request when one expires, while OnTimeCall counts the card time down. The repel
 * hooks hide the panel and slide it out or back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using Google.Protobuf.Collections;

public class PlayerSidebarPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/playersidebarpanel/playersidebarpanel.prefab";

    public ReferenceCollector collector;
	public GameObject m_Obj_Main;
	public Slider m_USld_Hp;
	public TextMeshProUGUI m_Txt_Hp;
	public Slider m_USld_Mp;
	public TextMeshProUGUI m_Txt_Mp;
	public TextMeshProUGUI m_Txt_TableCard;
	public TextMeshProUGUI m_Txt_Card;
	public ScrollRect m_URollv_Buffs;
	public Com_Buff m_Com_Buff;
	public Slider m_USld_PetHp;
	public TextMeshProUGUI m_Txt_PetHp;
	public Slider m_USld_PetMp;
	public TextMeshProUGUI m_Txt_PetMp;
	public Com_PetHead m_Com_PetHead;
	public Com_PlayerHead m_Com_PlayerHead;

    public string GetResPath() => RESPATH;

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
            this.InitGeneralObjects(collector);
    }

    /// <summary>
    /// Binds fields by fixed ReferenceMap position 0 to 14, so the prefab's reference order must
    /// match. Slots 8, 13 and 14 hold exported sub-UIs, each wrapped in a freshly created
    /// component.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Obj_Main = objs[0] as GameObject;
        m_USld_Hp = objs[1] as Slider;
        m_Txt_Hp = objs[2] as TextMeshProUGUI;
        m_USld_Mp = objs[3] as Slider;
        m_Txt_Mp = objs[4] as TextMeshProUGUI;
        m_Txt_TableCard = objs[5] as TextMeshProUGUI;
        m_Txt_Card = objs[6] as TextMeshProUGUI;
        m_URollv_Buffs = objs[7] as ScrollRect;
        // This Com_Buff acts as a template: refreshBuffConnect clones its collector object for
        // every extra buff icon it needs.
        m_Com_Buff = new Com_Buff();
        m_Com_Buff.InitGeneralObjects(objs[8] as ExportUI);
        m_USld_PetHp = objs[9] as Slider;
        m_Txt_PetHp = objs[10] as TextMeshProUGUI;
        m_USld_PetMp = objs[11] as Slider;
        m_Txt_PetMp = objs[12] as TextMeshProUGUI;
        m_Com_PetHead = new Com_PetHead();
        m_Com_PetHead.InitGeneralObjects(objs[13] as ExportUI);
        m_Com_PlayerHead = new Com_PlayerHead();
        m_Com_PlayerHead.InitGeneralObjects(objs[14] as ExportUI);
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
        m_Obj_Main = null;
        m_USld_Hp = null;
        m_Txt_Hp = null;
        m_USld_Mp = null;
        m_Txt_Mp = null;
        m_Txt_TableCard = null;
        m_Txt_Card = null;
        m_URollv_Buffs = null;
        // Each nested component is cleared before its field is dropped. This assumes
        // InitGeneralObjects ran; otherwise these calls hit null.
        m_Com_Buff.ClearGeneralObjects();
        m_Com_Buff = null;
        m_USld_PetHp = null;
        m_Txt_PetHp = null;
        m_USld_PetMp = null;
        m_Txt_PetMp = null;
        m_Com_PetHead.ClearGeneralObjects();
        m_Com_PetHead = null;
        m_Com_PlayerHead.ClearGeneralObjects();
        m_Com_PlayerHead = null;
    }

    /// <summary>
    /// Timed buffs that Update counts down. Each entry pairs an index into m_buffInfo and
    /// m_buffIconList with an absolute deadline in realtimeSinceStartup seconds.
    /// </summary>
    List<BuffManageInfo> m_buffManage = new List<BuffManageInfo>();

    /// <summary>
    /// Created paused with auto-kill off, so the repel hooks can replay it in either direction any
    /// number of times.
    /// </summary>
    public DG.Tweening.Tween m_ShowPanelTween;

    List<Com_Buff> m_buffIconList;

    /// <summary>
    /// Buff list from the last accepted buff message. Its positions line up with m_buffIconList
    /// after refreshBuffConnect.
    /// </summary>
    RepeatedField<Proto_BuffInfo> m_buffInfo;
    private Timer m_Time;
    /// <summary>
    /// Seconds counted by OnTimeCall since the last RefreshBuff, subtracted from cardTime to get
    /// the time left.
    /// </summary>
    private int m_TimeCount;
    private bool m_CardFlag;

    public PlayerSidebarPanel() : base(EUILayer.Normal, EUIRepelType.IndependentCamera, EUIRepelType.IndependentCamera | EUIRepelType.CloseUIPanel)
    {
        this.customRepelGroupId = 4;
    }

    protected override void OnShow()
    {
        m_Com_PetHead.Button.onClick.AddListener(OnClickPet);
        PlayerDataHolder.OnPetDataChanged += this.OnPetDataChanged;
        base.TrustEventHandle(Manager<RoleManager>.Instance.OnEvent.Add(OnEvent));
        base.TrustEventHandle(Manager<RedDotManager>.Instance.OnRedPointEvent.Add(OnRedPointCallback));
        //战斗切换主角事件
        TrustEventHandle(Manager<RoleManager>.Instance.OnEvent.Add(OnChangeMainPlayer));
        // The list must exist before RefreshBuff runs below, because refreshBuffConnect iterates
        // it.
        m_buffIconList = new List<Com_Buff>();
        m_Com_PlayerHead.button.onClick.AddListener(OnPlayerClick);
        PlayerDataHolder.OnPlayerDataChanged += this.SetData;
        // Tweens the main object's anchored X to 800 over 0.05 s. PlayBackwards on the fresh tween
        // leaves the panel where it is but marks the tween as backwards, so the first
        // OnCustomRepel plays it forward.
        m_ShowPanelTween = m_Obj_Main.GetComponent<RectTransform>().DOAnchorPosX(800, 0.05f)
                                                                    .SetEase(Ease.Unset)
                                                                    .SetAutoKill(false).Pause();
        m_ShowPanelTween.PlayBackwards();

        // The timer drives OnTimeCall's card countdown and is destroyed in OnDestroy.
        m_Time = Timer.Create(() =>
        {
            OnTimeCall();
        }, 1.0F, -1, true, 1.0F);

        // The change events only fire on later updates, so the current player and pet state is
        // pulled once here.
        SetData(PlayerDataHolder.MainPlayerUid);
        OnPetDataChanged(PlayerDataHolder.MainPlayerUid);
        // The HUD opens after the first map load, when the login's buff data has already arrived.
        RefreshBuff();

        // Turns on Update, which runs the timed-buff countdown.
        NeedUpdate = true;
    }

    protected override void OnDestroy()
    {
        PlayerDataHolder.OnPetDataChanged -= this.OnPetDataChanged;
        m_CardFlag = false;
        m_TimeCount = 0;
        m_Time.Destroy();
        m_Time = null;
        PlayerDataHolder.OnPlayerDataChanged -= this.SetData;
        //释放监听主角选中
        PlayerDataHolder.OnSelectServer = null;
        m_buffManage.Clear();
        // The null check covers a teardown where OnShow never created the icon list.
        if (m_buffIconList != null)
        {
            foreach (var item in m_buffIconList)
            {
                item.ClearGeneralObjects();
            }
            m_buffIconList.Clear();
            m_buffIconList = null;
        }
    }

    private void OnEvent(ROLE_TYPE_EVENT type, object _obj)
    {
        if (type == ROLE_TYPE_EVENT.PLAYER_BUFF)
        {
            this.RefreshBuff();
        }
    }

    /// <summary>
    /// Acts only for the main player. A battlePetID above -1 widens the main object to 379 and
    /// fills the pet bars from the pet at that index. No pet, or no player data, shrinks it to 271
    /// and shows the empty head instead.
    /// </summary>
    private void OnPetDataChanged(string uid)
    {
        if(uid == PlayerDataHolder.MainPlayerUid)
        {
            PlayerData playerData = PlayerDataHolder.GetPlayerFromUid(uid);
            if(playerData != null)
            {
                if (playerData.battlePetID > -1)
                {
                    m_USld_PetHp.gameObject.SetActive(true);
                    m_USld_PetMp.gameObject.SetActive(true);
                    this.m_Obj_Main.GetComponent<RectTransform>().sizeDelta = new Vector2(379, 92.5f);
                    PetData pet = PlayerDataHolder.GetPetDatasFromUid(uid)[playerData.battlePetID];

                    m_Com_PetHead.SetData(pet.data, false);
                    m_Com_PetHead.m_Img_Head.gameObject.SetActive(true);
                    m_Com_PetHead.m_Img_Empty.gameObject.SetActive(false);
                    // Pet sliders use raw values as their range, unlike the player bars' ratios.
                    // Pet HP 30 of 120 gives value 30 on a 0..120 slider.
                    m_USld_PetHp.minValue = 0f;
                    m_USld_PetHp.maxValue = pet.data.MaxHp;
                    m_USld_PetMp.minValue = 0f;
                    m_USld_PetMp.maxValue = pet.data.MaxMp;
                    m_USld_PetHp.value = pet.data.Hp;
                    m_USld_PetMp.value = pet.data.Mp;

                    m_Txt_PetHp.text = $"{pet.data.Hp}/{pet.data.MaxHp}";
                    m_Txt_PetMp.text = $"{pet.data.Mp}/{pet.data.MaxMp}";
                }
                else
                {
                    this.m_Obj_Main.GetComponent<RectTransform>().sizeDelta = new Vector2(271, 92.5f);
                    m_Com_PetHead.SetEmpty();
                    m_Com_PetHead.m_Img_Head.gameObject.SetActive(false);
                    m_USld_PetHp.gameObject.SetActive(false);
                    m_USld_PetMp.gameObject.SetActive(false);
                    m_Com_PetHead.m_Img_Empty.gameObject.SetActive(true);
                }
            }
            else
            {
                this.m_Obj_Main.GetComponent<RectTransform>().sizeDelta = new Vector2(271, 92.5f);
                m_Com_PetHead.SetEmpty();
                m_Com_PetHead.m_Img_Head.gameObject.SetActive(false);
                m_USld_PetHp.gameObject.SetActive(false);
                m_USld_PetMp.gameObject.SetActive(false);
                m_Com_PetHead.m_Img_Empty.gameObject.SetActive(true);
                // Only this branch, with no player data at all, also reloads the head box sprite.
                SpriteLoaderExtension.LoadSpriteFromProject(m_Com_PetHead.m_Img_Box,
                    "assets/res/art/ui/atlastex/common_moli/frame_zjuesebg02.png");
            }
        }
    }

    private void OnClickPet()
    {
        Manager<PetManager>.Instance.OpenPetMain();
    }


    /// <summary>
    /// Runs on each timer tick but counts only while the card flag is set. With cardTime 3725 and 5
    /// ticks, 3720 seconds remain, which is 1 h 2 min and shows "01:02". The seconds argument is
    /// passed but never used by the format. At 0 the flag drops and the plain "00:00" text is
    /// restored.
    /// </summary>
    private void OnTimeCall()
    {
        if(m_CardFlag)
        {
            m_TimeCount++;
            int time = PlayerDataHolder.playerData.cardTime - m_TimeCount;
            if(time > 0)
            {
                var timeSpan = new TimeSpan(0, 0, time);
                m_Txt_Card.text = string.Format("<color=#FF0718>{0:D2}:{1:D2}</color>"
                   , timeSpan.Days * 24 +timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                m_Txt_TableCard.text = "<color=#FF0718>卡时</color>";
            }
            else
            {
                m_CardFlag = false;
                m_Txt_Card.text = "00:00";
                m_Txt_TableCard.text = "卡时";
            }
        }
    }

    /// <summary>
    /// Proceeds only when a buff message exists for the main player with the expected Type string.
    /// It sets the card flag from cardStatus == 1 and writes the starting card text, red when
    /// active. It resets m_TimeCount so the countdown restarts from the current cardTime, then
    /// rebuilds the icons.
    /// </summary>
    private void RefreshBuff()
    {
        Proto_SC_PlayerBuff info;
        if (Manager<RoleManager>.Instance.m_buffInfo.TryGetValue(PlayerDataHolder.MainPlayerUid, out info))
        {
            if (info.Type == "玩家BUFF数据")
            {
                m_buffInfo = info.Info;
                m_CardFlag = PlayerDataHolder.GetPlayerFromUid(PlayerDataHolder.MainPlayerUid).cardStatus == 1;
                // Hours include whole days: cardTime 90000 is 1 day 1 h, which shows "25:00".
                var timeSpan = new TimeSpan(0, 0, PlayerDataHolder.playerData.cardTime);
                if (!m_CardFlag)
                {
                    m_Txt_Card.text = string.Format("{0:D2}:{1:D2}"
                   , timeSpan.Days * 24 + timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                    m_Txt_TableCard.text = "卡时";
                }
                else
                {
                    m_Txt_Card.text = string.Format("<color=#FF0718>{0:D2}:{1:D2}</color>"
                   , timeSpan.Days * 24 + timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                    m_Txt_TableCard.text = "<color=#FF0718>卡时</color>";
                }
                m_TimeCount = 0;
                refreshBuffConnect();
            }
        }
    }

    /// <summary>
    /// After opening the buff panel, moving this transform to the last sibling draws the sidebar
    /// above its siblings.
    /// </summary>
    public void ShowBufferWin()
    {
        PlayerBuffPanel buffPanel = UIManager.GetUIPanel<PlayerBuffPanel>();
        buffPanel.Open();
        transform.SetAsLastSibling();
    }

    /// <summary>
    /// Pools icons. All existing icons are hidden, the first m_buffInfo.Count are reused by index,
    /// and new ones are cloned from the template under the scroll content only when the pool is
    /// short. The pool never shrinks, so extra icons just stay hidden.
    /// </summary>
    void refreshBuffConnect()
    {
        foreach (var obj in m_buffIconList)
        {
            obj.collector.gameObject.SetActive(false);
        }
        for (int i = 0; i < m_buffInfo.Count; ++i)
        {
            Com_Buff buff;
            if (m_buffIconList.Count > i)
            {
                buff = m_buffIconList[i];
            }
            else
            {
                buff = new Com_Buff();
                var obj = UnityEngine.GameObject.Instantiate(m_Com_Buff.collector, m_URollv_Buffs.content);
                buff.InitGeneralObjects(obj);
                m_buffIconList.Add(buff);
            }
            buff.collector.gameObject.SetActive(true);
            SpriteLoaderExtension.LoadSpriteFromProject(buff.m_Img_Icon,
                   "assets/res/art/ui/atlastex/common_moli/" + m_buffInfo[i].Icon + ".png");
            // A Time of -1 or less clears the label. Otherwise an empty Str2 turns the label red,
            // a set Str2 with no Color turns it white, and a set Color wraps the text in a
            // rich-text color tag.
            if (m_buffInfo[i].Time > -1)
            {
                string value;
                var timeSpan = new TimeSpan(0, 0, m_buffInfo[i].Time);
                // Unlike the card text, days are dropped here: 90000 s shows "01:00".
                value = string.Format("{0:D2}:{1:D2}", timeSpan.Hours, timeSpan.Minutes);
                buff.m_Txt_Value.text = value;
                if (string.IsNullOrEmpty(m_buffInfo[i].Str2))
                {
                    (buff.m_Txt_Value).color = Color.red;
                }
                else if (string.IsNullOrEmpty(m_buffInfo[i].Color))
                {
                    (buff.m_Txt_Value).color = Color.white;
                }
                else
                {
                    buff.m_Txt_Value.text = "<color=#" + m_buffInfo[i].Color + ">" + value + "</color>";
                }
            }
            else
            {
                buff.m_Txt_Value.text = "";
            }
        }
        m_URollv_Buffs.GetComponent<CustomButton>().onClick.AddListener(ShowBufferWin);

        // Only buffs with an empty Str2 and Time above 0 get a deadline. For example, Time 600 at
        // realtime 100 gives a deadline of 700.
        m_buffManage.Clear();
        for (int i = 0; i < m_buffInfo.Count; ++i)
        {
            if (string.IsNullOrEmpty(m_buffInfo[i].Str2) && m_buffInfo[i].Time > 0)
            {
                BuffManageInfo info = new BuffManageInfo();
                info.index = i;
                info.time = m_buffInfo[i].Time + Time.realtimeSinceStartup;
                m_buffManage.Add(info);
            }
        }
    }

    /// <summary>
    /// Waits 3 frames, then re-shows the main object and slides it back. The isBackwards check
    /// skips replaying a slide that is already going back.
    /// </summary>
    protected override void OnCustomCancelRepel()
    {
        CommonUtils.DelayFrameDoAction(3, () =>
        {
            this.m_Obj_Main.SetActive(true);
            if (m_ShowPanelTween.isBackwards == false)
            {
                this.m_ShowPanelTween.PlayBackwards();
            }
        });
    }

    /// <summary>
    /// Hides the main object at once and plays the slide toward X 800, only if the tween is
    /// currently set to backwards.
    /// </summary>
    protected override void OnCustomRepel()
    {
        this.m_Obj_Main.SetActive(false);
        if (m_ShowPanelTween.isBackwards == true)
        {
            this.m_ShowPanelTween.PlayForward();
        }
    }

    /// <summary>
    /// Throttles the countdown to every 0.5 s of Time.time, while the deadlines use
    /// realtimeSinceStartup.
    /// </summary>
    float lastTime = 0;
    protected override void Update()
    {
        base.Update();
        if(m_buffManage.Count > 0 && lastTime + 0.5f <= Time.time)
        {
            lastTime = Time.time;
            for (int i = 0; i < m_buffManage.Count; ++i)
            {
                if (m_buffManage[i].time > 0)
                {
                    // Remaining seconds are truncated toward zero, so a remainder of 0.9 s already
                    // counts as expired.
                    int min = (int)(m_buffManage[i].time - Time.realtimeSinceStartup);
                    if (min <= 0)
                    {
                        // Zeroing the deadline makes each expired buff send exactly one request.
                        // The entry stays in the list but is skipped from then on.
                        m_buffManage[i].time = 0;
                        Proto_CS_PlayerBuff info = new Proto_CS_PlayerBuff();
                        info.Type = "玩家BUFF数据";
                        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_PLAYERBUFF_FUNC, info);
                    }
                    else
                    {
                        var timeSpan = new TimeSpan(0, 0, min);
                        var value = string.Format("{0:D2}:{1:D2}", timeSpan.Hours, timeSpan.Minutes);

                        // Uses the saved index into both lists, which holds only until the next
                        // refreshBuffConnect. The label's red color set there stays unless Color
                        // wraps the value in a tag.
                        m_buffIconList[m_buffManage[i].index].m_Txt_Value.text = string.IsNullOrEmpty(m_buffInfo[m_buffManage[i].index].Color) ? value : "<color=#" + m_buffInfo[m_buffManage[i].index].Color + ">" + value + "</color>";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ignores other uids and bails when the held player data is missing or has an empty Uid. The
    /// bars take ratios, so hp 30 of maxHp 120 gives 0.25. A maxHp of 0 yields a float NaN or
    /// infinity, not an exception.
    /// </summary>
    public void SetData(string uid)
    {
        if (uid == PlayerDataHolder.MainPlayerUid)
        {
            var info = PlayerDataHolder.playerData;
            if (info == null || (info != null && string.IsNullOrEmpty(info.Uid)))
            {
                return;
            }
            m_USld_Hp.value = (float)info.hp / (float)info.maxHp;
            m_Txt_Hp.text = string.Format("{0}/{1}", info.hp, info.maxHp);
            m_USld_Mp.value = (float)info.mp / (float)info.maxMp;
            m_Txt_Mp.text = string.Format("{0}/{1}", info.mp, info.maxMp);
            m_Com_PlayerHead.SetData(info);
        }
    }

    public void OnPlayerClick()
    {
        RoleInfoPanel panel = UIManager.GetUIPanel<RoleInfoPanel>();
        panel.Open(false);
    }

    /// <summary>
    /// Only the main player's red points count. The player type toggles a child named "dot" under
    /// the player head, and the pet type toggles the pet head's red dot.
    /// </summary>
    private void OnRedPointCallback(string uid, object obj)
    {
        if (PlayerDataHolder.MainPlayerUid != uid) {
            return;
        }

        Proto_SC_RedPoint point_info = obj as Proto_SC_RedPoint;
        if (point_info.Type == PROTO_REDPOINT_TYPE.PROTO_REDPOINT_TYPE_PLAYER) 
        {
            m_Com_PlayerHead.collector.transform.Find("dot").gameObject.SetActive(point_info.Status);
        }
        else if(point_info.Type == PROTO_REDPOINT_TYPE.PROTO_REDPOINT_TYPE_PET)
        {
            m_Com_PetHead.m_Img_RedDot.gameObject.SetActive(point_info.Status);
        }
    }

    /// <summary>
    /// On GAME_ENTER the pet area is rebuilt for whichever uid is now the main player.
    /// </summary>
    void OnChangeMainPlayer(ROLE_TYPE_EVENT type, object obj)
    {
        if(type == ROLE_TYPE_EVENT.GAME_ENTER)
        {
            this.OnPetDataChanged(PlayerDataHolder.MainPlayerUid);
        }
    }

    #region -- class --
    /// <summary>
    /// A class, not a struct, so Update can zero an entry's time in place through the list indexer.
    /// </summary>
    public class BuffManageInfo
    {
        public float time;
        public int index;
    }
    #endregion
}
