/*
 * Shows one map item. Init adds the game-object, render and two animator systems. Setting data
 * either plays an idle animation or loads a still picture, then places the entity on its map cell.
 * OnDespawned drops the system references and the data, so data can be set only while Init's
 * systems are in place.
 */
using UnityEngine;

/// <summary>
/// An item or a pile of money lying on the map: its picture (static or animated) on the cell, with
/// its name on the label.
/// </summary>
public class ItemEntity : EntityBase
{
    [SerializeField]
    private GameObject itemObj;

    private ItemEntityData m_Data;
    private AnimatorBaseSystem m_Animator;
    private RenderSystem m_RenderSys;

    public ItemEntityData data
    {
        get { return m_Data; }
        set
        {
            m_Data = value;
            worldUI?.SetName(value.name);
            if (GraphicsDefine.CheckIsAnimator(value.animationDataID))
            {
                m_Animator.ResetData();
                m_Animator.SetAnimId(value.animationDataID);
                m_Animator.PlayIdle((Direction)value.dir);
            }
            else
            {
                // ResetData runs in both branches, clearing any earlier animation before the still
                // picture is loaded.
                m_Animator.ResetData();
                m_RenderSys.LoadSprite(value.animationDataID, false);
            }
            InternalSetPostion(MapManager.LocationToWorldPos(new Vector2Int(value.x, value.y)), true);
        }
    }

    public override void Init()
    {
        base.Init();
        AddSystem(GameObjectSystem.Create(itemObj));
        m_RenderSys = AddSystem<RenderSystem>();
        AddSystem<AnimatorItemSystem>();
        m_Animator = AddSystem<AnimatorBaseSystem>();
    }

    public override void OnDespawned()
    {
        base.OnDespawned();
        m_Animator = null;
        m_RenderSys = null;
        m_Data = default(ItemEntityData);
    }

    public override string GetDescription()
    {
        // Example: name "Gold" with pile 3 gives "Gold x3"; a pile of 1 or 0 gives just the name.
        return m_Data.pile > 1 ? string.Format("{0} x{1}", m_Data.name, m_Data.pile) : m_Data.name;
    }
}
