/*
 * Base class for overhead entity UI. It holds the name label with its outline, a badge, a timed
 * speech bubble and NPC chat click handling. Awake reads the parent CharacterEntity and the
 * label's TMP_Outline, so nameLabel must be assigned in the prefab. InitNpc stores the NPC data
 * and index. A later click opens the chat panel at once when the player is within two tiles on
 * both axes. Otherwise it walks there and polls every 200 ms until the player is in range.
 * Subclasses extend OnDestroy and call the base.
 */
using System;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public abstract class EntityUIBase : MonoBehaviour
{
    [SerializeField]
    protected Image badge;

    public TextMeshProUGUI nameLabel;

    public RectTransform namaBack;

    [SerializeField]
    private TextMeshProUGUI bubbleText;

    [SerializeField]
    private GameObject bubbleObj;

    public MEvent3DTrigger npcChatButton;

    IDisposable bubbleTimer;
    private NPCEntity data;
    private int objIndex;
    protected EntityBase owner;
    public CharacterEntity entity;
    private TMP_Outline nameOutLine;
    protected EShowTile showTitle = EShowTile.NONE;
    private void Awake()
    {
        // Needs a parent transform. entity stays null if the parent has no CharacterEntity.
        entity = transform.parent.GetComponent<CharacterEntity>();
        if (npcChatButton)
        {
            npcChatButton.AddMouseUpCallBack(ShowNpcChatPanel);
        }

        nameOutLine = nameLabel.gameObject.GetComponent<TMP_Outline>();
    }
    public void SetOwner(EntityBase owner)
    {
        this.owner = owner;
    }
    public object HideBubble { get; private set; }

    public EntityUIBase SetName(string name)
    {
        // Skips work when the text is unchanged. Otherwise it forces a TMP mesh rebuild, so the
        // new text's layout is available at once.
        if (nameLabel.text != name)
        {
            nameLabel.text = "";
            nameLabel.text = name;
            nameLabel.ForceMeshUpdate();
        }
        return this;
    }

    public EntityUIBase SetNameColor(Color color)
    {
        nameLabel.color = color;
        return this;
    }

    public void SetNameColor(Color color, Color outLineColor)
    {
        nameLabel.color = color;
        // Relies on the TMP_Outline found in Awake.
        nameOutLine.effectColor = outLineColor;
    }

    public EntityUIBase SetNameSize(int size)
    {
        nameLabel.fontSize = size;
        return this;
    }

    public EntityUIBase SetNameEnabled(bool enable)
    {
        // The badge is toggled only when it has a sprite, so an unset badge stays hidden.
        if (badge != null && badge.sprite != null)
        {
            badge.gameObject.SetActive(enable);
        }
        if (nameLabel != null)
        {
            nameLabel.gameObject.SetActive(enable);
        }
        return this;
    }

    public void ShowBubble(string str)
    {
        // The earlier timer is disposed first, so a new message gets a full 3 seconds. The first
        // tick hides the bubble and disposes the interval, which makes it fire once.
        bubbleTimer?.Dispose();
        bubbleObj.SetActive(true);
        bubbleText.text = str;
        bubbleTimer = Observable.Interval(TimeSpan.FromSeconds(3)).Subscribe(_ =>
        {
            bubbleObj.SetActive(false);
            bubbleTimer.Dispose();
            bubbleTimer = null;
        });
    }

    public void InitNpc(NPCEntity data, int npcindex)
    {
        this.data = data;
        bool show = this.data.data.showChat == 1;
        if (show)
        {
            // The button is enabled one frame later, and objIndex is assigned only then too.
            CommonUtils.DelayFrameDoAction(1, () =>
            {
                npcChatButton.gameObject.SetActive(true);
                this.objIndex = npcindex;
            });
        }
        else
        {
            npcChatButton.gameObject.SetActive(false);
        }
    }
    public void ShowNpcChatPanel(GameObject btnObj)
    {
        Manager<PlayerManager>.Instance.walkSystem.StopMove(false, EWalkError.CustomCancel);
        Vector2Int targetLocation = data.location;
        Vector2Int offset = targetLocation - PlayerDataHolder.location;
        int offsetX = Math.Abs(offset.x);
        int offsetY = Math.Abs(offset.y);
        // More than two tiles away on either axis, e.g. an offset of (3, 1), means walking to the
        // NPC's tile and polling for arrival.
        if (offsetX > 2 || offsetY > 2)
        {
            MapPoint mapPoint = new MapPoint((ushort)MonoSingleton<MapManager>.instance.currentFloor, (ushort)targetLocation.x, (ushort)targetLocation.y);

            // Any earlier poll for this NPC is disposed, so only one waits at a time.
            data.clickdisposable?.Dispose();
            IDisposable pending = data.clickdisposable = UniRx.Observable.Interval(TimeSpan.FromMilliseconds(200)).Subscribe(_ =>
            {
                Vector2Int playerOffset = targetLocation - PlayerDataHolder.location;

                if (Math.Abs(playerOffset.x) <= 2 && Math.Abs(playerOffset.y) <= 2)
                {
                    data.clickdisposable?.Dispose();
                    Manager<PlayerManager>.Instance.playerEntity.LookAtLocation(targetLocation);
                    Manager<PlayerManager>.Instance.walkSystem.StopMove(false, EWalkError.CustomCancel);

                    // IsNpcLookFlag stays true for one frame, until the panel opens.
                    MonoSingleton<MapManager>.instance.IsNpcLookFlag = true;

                    CommonUtils.DelayFrameDoAction(1, () =>
                    {
                        MonoSingleton<MapManager>.instance.IsNpcLookFlag = false;
                        UIManager.GetUIPanel<NPCChatPanel>().Open(objIndex);
                    });
                }
            });
            Manager<PlayerManager>.Instance.walkSystem.MoveTo(mapPoint, (isReach, errorCode) =>
            {
                onMoveResult(isReach, errorCode);
                // A failed walk stops the polling. After a successful walk, the poll detects
                // arrival and opens the panel.
                if (!isReach)
                {
                    pending.Dispose();
                }
            });

            // Records the NPC in characterDownDatas under its objindex. A key already present is
            // left as is.
            if (EntityDataHolder.characterDownDatas.ContainsKey(data.data.objindex) == false)
            {
                EntityDataHolder.characterDownDatas.Add(data.data.objindex, data);
            }
        }
        else
        {
            Manager<PlayerManager>.Instance.playerEntity.LookAtLocation(targetLocation);
            Manager<PlayerManager>.Instance.walkSystem.StopMove(false, EWalkError.CustomCancel);

            MonoSingleton<MapManager>.instance.IsNpcLookFlag = true;

            CommonUtils.DelayFrameDoAction(1, () =>
            {
                MonoSingleton<MapManager>.instance.IsNpcLookFlag = false;
                UIManager.GetUIPanel<NPCChatPanel>().Open(objIndex);
            });
        }
    }

    private void onMoveResult(bool isReach, EWalkError errorCode)
    {
    }

    protected virtual void OnDestroy()
    {
        owner = null;
    }
}
