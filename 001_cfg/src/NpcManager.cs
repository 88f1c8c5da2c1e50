using Hotfix.Core;
using UnityEngine;

/// <summary>
/// Talking to NPCs: sends the look-at request that starts a talk and the replies chosen in NPC
/// windows, and opens or refreshes the window panel each server window asks for.
/// </summary>
public class NpcManager : Manager<NpcManager>
{
    public MEvent<NPC_TYPE_EVENT, object> OnEvent;

    /// <summary>
    /// The server window last received.
    /// </summary>
    public UI_WMDataBundle wmdb;

    /// <summary>
    /// The reply button last chosen in a window.
    /// </summary>
    public WindowButtonType LastSelect = WindowButtonType.None;

    protected override void OnInit()
    {
        base.OnInit();
        OnEvent = MEvent<NPC_TYPE_EVENT, object>.Create();
        wmdb = new UI_WMDataBundle();
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_WINDOWS_FUNC, OnWindowsCallback);
    }

    protected override void OnDisConnect()
    {
    }

    protected override void OnDestroy()
    {
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_WINDOWS_FUNC);
        wmdb = null;
        OnEvent.Destroy();
        OnEvent = null;
    }

    /// <summary>
    /// Turns the player to dir and asks the NPC objindex to talk.
    /// </summary>
    public void SendLookNpc(byte dir, int objindex)
    {
        Manager<GmManager>.Instance.lastLookNpcIndex = objindex;
        Proto_CS_Look proto = new Proto_CS_Look();
        proto.Dir = dir;
        proto.Objindex = objindex;
        proto.KUid = PlayerDataHolder.MainPlayerUid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_LOOK_FUNC, proto);
    }

    /// <summary>
    /// Answers window seqno of objindex with button select or the text data.
    /// </summary>
    public void SendWindows(int x, int y, int seqno, int objindex, int select, string data, int windowType, string uid)
    {
        Proto_CS_Windows proto = new Proto_CS_Windows();
        proto.X = x;
        proto.Y = y;
        proto.Seqno = seqno;
        proto.Objindex = objindex;
        proto.Select = select;
        proto.Data = data;
        proto.WindowsType = windowType;
        proto.KUid = uid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_WINDOWS_FUNC, proto);
    }

    /// <summary>
    /// Shows the NPC the window is about in entity: its picture, or its idle animation facing down.
    /// </summary>
    public void SetNpcAnimation(AnimatorBaseEntity entity)
    {
        if (entity == null)
        {
            return;
        }
        uint animId = (uint)(EntityDataHolder.currentNPCData.IsValid() ? (int)EntityDataHolder.currentNPCData.animationDataID : wmdb.npcAniID);
        entity.Animator.ResetData();
        if (!GraphicsDefine.CheckIsAnimator(animId))
        {
            entity.renderSys.LoadSprite(animId, true);
            return;
        }
        entity.Animator.SetAnimId(animId);
        entity.Animator.PlayIdle(Direction.Down);
    }

    private void OnWindowsCallback(byte[] data)
    {
        Proto_SC_Windows msg = NetManager.ReadMsg<Proto_SC_Windows>(data);
        UI_WMDataBundle bundle = new UI_WMDataBundle();
        bundle.Set(LSSPROTO.LSSPROTO_WINDOWS_FUNC, (WindowsMessageType)msg.WindowsType, msg.Data, msg.ButtonType, msg.Seqno, msg.Objindex, msg.KUid, msg.Name, msg.AniId, msg.Extensions);
        wmdb = bundle;
        switch (bundle.windowType)
        {
            case WindowsMessageType.Shop:
                NPCStorePanel store = UIManager.GetUIPanel<NPCStorePanel>();
                if (store.eUIState == EUIState.Open)
                {
                    OnEvent.Dispatch(NPC_TYPE_EVENT.REFRESH_NPC_SHOP, bundle);
                }
                else
                {
                    store.Open(bundle);
                }
                break;
            case WindowsMessageType.Injury:
                UI_INJURY injury = UIManager.GetUIPanel<UI_INJURY>();
                if (injury.eUIState == EUIState.Open)
                {
                    OnEvent.Dispatch(NPC_TYPE_EVENT.REFRESH_CURE, bundle);
                }
                else
                {
                    injury.Open(bundle);
                }
                break;
            case WindowsMessageType.Close:
                OnEvent.Dispatch(NPC_TYPE_EVENT.CLOSE, bundle);
                break;
            case WindowsMessageType.WideMessage:
                UIManager.GetUIPanel<UI_WIDEMESSAGE>().Open(bundle);
                break;
            default:
                UI_WindowsMessage window = UIManager.GetUIPanel<UI_WindowsMessage>();
                if (window.eUIState == EUIState.Open)
                {
                    OnEvent.Dispatch(NPC_TYPE_EVENT.WINDOWS_MESSAGE, bundle);
                }
                else
                {
                    window.Open(bundle);
                }
                break;
        }
    }
}
