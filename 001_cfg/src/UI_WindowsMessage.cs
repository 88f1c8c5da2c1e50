/*
 * Shows an NPC dialogue window with up to nine option buttons plus a close button, and sends the
 * chosen option back through NpcManager. Open stores the data bundle. OnShow subscribes to NPC,
 * walk and screen-effect events, gathers the ten buttons into one array, wires their clicks and
 * calls RefreshUI. RefreshUI lays out the buttons, text and NPC portrait from the bundle, reruns
 * on each new message event and records m_CloseValue for the close button. Moving, an NPC close
 * event or a map close/front effect closes the panel.
 */
using System;
using Framework;
using UnityEngine;
using UnityEngine.UI;
using cfg;
using TMPro;
using UnityEngine.Events;
using DG.Tweening;

public class UI_WindowsMessage : UIPanel,IUIGeneral
{

    public const string RESPATH = "assets/res/prefabs/ui/panels/ui_windowsmessage.prefab";

    public ReferenceCollector collector;

    public ScrollRect m_URollv_Btns;

    public CustomButton m_Btn_Commond1;

    public CustomButton m_Btn_Commond2;

    public CustomButton m_Btn_Commond3;

    public CustomButton m_Btn_Commond4;

    public CustomButton m_Btn_Commond5;

    public CustomButton m_Btn_Commond6;

    public CustomButton m_Btn_Commond7;

    public CustomButton m_Btn_Commond8;

    public CustomButton m_Btn_Commond9;

    public CustomButton m_Btn_Close;

    public TextMeshProUGUI m_Txt_Content;

    public TextMeshProUGUI m_Txt_Name;

    public GameObject m_Obj_Npc;

    public Image m_Img_Npc;
    
    

    public string GetResPath()
    {
        return RESPATH;
    }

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
        var globalName = collector.ReferenceMap;
		// Slots are taken by position with `as` casts, so a reordered prefab reference list leaves
		// fields null instead of failing here.
		m_URollv_Btns = globalName[0] as ScrollRect;
        m_Btn_Commond1 = globalName[1] as CustomButton;
        m_Btn_Commond2 = globalName[2] as CustomButton;
        m_Btn_Commond3 = globalName[3] as CustomButton;
        m_Btn_Commond4 = globalName[4] as CustomButton;
        m_Btn_Commond5 = globalName[5] as CustomButton;
        m_Btn_Commond6 = globalName[6] as CustomButton;
        m_Btn_Commond7 = globalName[7] as CustomButton;
        m_Btn_Commond8 = globalName[8] as CustomButton;
        m_Btn_Commond9 = globalName[9] as CustomButton;
        m_Btn_Close = globalName[10] as CustomButton;
        m_Txt_Content = globalName[11] as TextMeshProUGUI;
        m_Txt_Name = globalName[12] as TextMeshProUGUI;
        m_Obj_Npc = globalName[13] as GameObject;
        m_Img_Npc = globalName[14] as Image;

    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
		m_URollv_Btns = null;
        m_Btn_Commond1 = null;
        m_Btn_Commond2 = null;
        m_Btn_Commond3 = null;
        m_Btn_Commond4 = null;
        m_Btn_Commond5 = null;
        m_Btn_Commond6 = null;
        m_Btn_Commond7 = null;
        m_Btn_Commond8 = null;
        m_Btn_Commond9 = null;
        m_Btn_Close = null;
        m_Txt_Content = null;
        m_Txt_Name = null;
        m_Obj_Npc = null;
        m_Img_Npc = null;

    }

    public UI_WindowsMessage() : base(EUILayer.MainBg, EUIRepelType.ClosePop | EUIRepelType.SwitchMap, EUIRepelType.CanPop)
    {
        this.customRepelGroupId = 352;
    }

    const int DEFAULT_SELECT = 0;
    RectTransform m_ControlRect;
    private UI_WMDataBundle m_Info;
    private CustomButton[] m_Btn_Submits;
    private int m_CloseValue;
    
    public void Open(System.Object _obj)
    {
        // The bundle must be stored before Open, because OnShow's RefreshUI reads it at once; an
        // argument of another type throws InvalidCastException here.
        m_Info = (UI_WMDataBundle)_obj;
        Open();
    }

    protected override void OnShow()
    {
        TrustEventHandle(Manager<NpcManager>.Instance.OnEvent.Add(OnEvent));
        TrustEventHandle(Manager<PlayerManager>.Instance.walkSystem.OnBeginRequest.Add(onMove));
        TrustEventHandle(EventCenter.Instance.ScreenEffect.Add(OnScreenEffectEvent));

        npcEntity = new AnimatorBaseEntity(m_Img_Npc.gameObject);
        m_ControlRect = this.m_URollv_Btns.GetComponent<RectTransform>();
        m_Btn_Submits = new CustomButton[10];
        m_Btn_Submits[0] = this.m_Btn_Commond1;
        m_Btn_Submits[1] = this.m_Btn_Commond2;
        m_Btn_Submits[2] = this.m_Btn_Commond3;
        m_Btn_Submits[3] = this.m_Btn_Commond4;
        m_Btn_Submits[4] = this.m_Btn_Commond5;
        m_Btn_Submits[5] = this.m_Btn_Commond6;
        m_Btn_Submits[6] = this.m_Btn_Commond7;
        m_Btn_Submits[7] = this.m_Btn_Commond8;
        m_Btn_Submits[8] = this.m_Btn_Commond9;
        m_Btn_Submits[9] = this.m_Btn_Close;
        for (int i = 0; i < m_Btn_Submits.Length; i++)
        {
            // The loop variable is copied so each lambda keeps its own slot. Slot 9 is the close
            // button: it closes the panel when m_CloseValue is -1 and otherwise sends that value.
            // Slots 0–8 send their buttonData value, read at click time.
            var index = i;
            m_Btn_Submits[index].onClick.AddListener(() =>
            {
                if (index == 9)
                {
                    if (m_CloseValue == -1)
                    { 
                        Close();
                    }else
                    {
                        OnButtonClick(m_CloseValue);
                    }

                }
                else
                {
                    OnButtonClick(m_Info.buttonData[index].value);
                }
            });
        }
        RefreshUI();
        NeedUpdate = true;
    }

    protected override void OnDestroy()
    {
        m_Info = null;
        m_Btn_Submits = null;
        m_ControlRect = null;

        npcEntity?.Destroy();
        npcEntity = null;
        // A nonzero m_Timeid means the layout callback is still pending; killing it keeps it from
        // running after the panel is destroyed.
        if (m_Timeid != 0)
        {
            Timer.KillInvoke(m_Timeid);
            m_Timeid = 0;
        }
    }


    void onMove(int requestId)
    {
        this.Close();
    }


    void OnEvent(NPC_TYPE_EVENT type, object _param)
    {
        switch (type)
        {
            case NPC_TYPE_EVENT.CLOSE:
                this.Close();
                break;
            case NPC_TYPE_EVENT.WINDOWS_MESSAGE:
                m_Info = (UI_WMDataBundle)_param;
                RefreshUI();
                break;
        }
    }

    void OnScreenEffectEvent(SCREEN_EFFECT_TYPE type)
    {
        if (type == SCREEN_EFFECT_TYPE.MAP_CLOSE || type == SCREEN_EFFECT_TYPE.MAP_FRONT)
        {
            Close();
        }
    }

    void RefreshUI()
    {
        // index starts at 1 and rises once per visible option, so it ends one above the option
        // count; two shown options give 3 and the default height. cancelIndex and m_CloseValue
        // stay -1 unless a cancel-style entry is found.
        int index = 1;
        int cancelIndex = -1;
        m_CloseValue = -1;

        // buttonData needs at least nine entries. Empty names hide their slot. The two
        // cancel-style names also hide their slot and move their label and value onto the close
        // button, and a later match overwrites an earlier one.
        for (int i = 0; i < 9; i++)
        {
            var name = m_Info.buttonData[i].name;
            if (name == "")
            {
                m_Btn_Submits[i].gameObject.SetActive(false);
            }
            else if (name == "取 消"|| name == "删 除")
            { 
                cancelIndex = i;
                m_CloseValue = m_Info.buttonData[i].value;
                m_Btn_Submits[i].gameObject.SetActive(false);
            }
            else
            {
                index++;
                m_Btn_Submits[i].gameObject.SetActive(true);
                m_Btn_Submits[i].Title.text = name.Trim();
            }
        }

        // The close button shows whatever the data holds, labelled with the matched cancel-style
        // name or with the default label when none matched.
        m_Btn_Submits[9].gameObject.SetActive(true);

        if(cancelIndex != -1)
        {
            m_Btn_Submits[9].Title.text = m_Info.buttonData[cancelIndex].name;
        }
        else
        {
		    m_Btn_Submits[9].Title.text = "取 消";
        }
		
 		var sizedelta = m_ControlRect.sizeDelta; 
        switch(index)
        {
            case 1:
                sizedelta.y = 178;
                break;
            case 2:
                sizedelta.y = 249;
                break;
            default:
                sizedelta.y = 311;
                break;
        }

		m_ControlRect.sizeDelta=sizedelta;
        // Only leading newlines and carriage returns are stripped; trailing whitespace stays.
        this.m_Txt_Content.text = this.m_Info.data.TrimStart(new char[2] { '\n', '\r' });
        this.m_Txt_Name.text = this.m_Info.npcName;


        
        Manager<NpcManager>.Instance.SetNpcAnimation(npcEntity);

        // The animation ID comes from the current NPC data when that is valid, otherwise from the
        // bundle. For an animator ID the layout group is enabled to place the portrait and turned
        // off 0.3 seconds later. Any pending timer is killed first, so only one callback fires.
        if (GraphicsDefine.CheckIsAnimator((uint)(EntityDataHolder.currentNPCData.IsValid() ? (int)EntityDataHolder.currentNPCData.animationDataID : m_Info.npcAniID)))
        {
            m_Obj_Npc.GetComponent<VerticalLayoutGroup>().enabled = true;

            if (m_Timeid != 0)
            {
                Timer.KillInvoke(m_Timeid);
                m_Timeid = 0;
            }
            m_Timeid = Timer.AddTimeInvoke(0.3f, () => {
                m_Timeid = 0;
                m_Obj_Npc.GetComponent<VerticalLayoutGroup>().enabled = false;

            });
        }
        else
        { 
            m_Obj_Npc.GetComponent<VerticalLayoutGroup>().enabled = true;
        }
    }

    int m_Timeid = 0;
    private AnimatorBaseEntity npcEntity;

    void OnButtonClick(int value)
    {
        int select=0;
        string selTxt = "";
        // Values above 64 are sent as text: 64 is subtracted and the rest goes as a string with
        // selection 0, so 70 sends select 0 and "6". Other values go as the selection number with
        // empty text and are stored as LastSelect.
        if (value > 64)//是文字
        {
            value -= 64;
            Manager<NpcManager>.Instance.LastSelect = WindowButtonType.None;
            select = DEFAULT_SELECT;
            selTxt = value.ToString();
        }
        else//是数字
        {
            Manager<NpcManager>.Instance.LastSelect = (WindowButtonType)value;
            select = value;
            selTxt = "";
        }

        // The request joins the player's map position, the bundle's sequence number, object index
        // and window type, and NpcManager's stored uid.
        string _uid = Manager<NpcManager>.Instance.wmdb.m_Uid;
        Manager<NpcManager>.Instance.SendWindows(PlayerDataHolder.location.x, PlayerDataHolder.location.y,m_Info.seqno,m_Info.objindex,select,selTxt, (int)m_Info.windowType, _uid);
    }

}
