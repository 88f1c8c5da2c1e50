using System;
using Hotfix.Core;
using UnityEngine;

/// <summary>
/// An object on the map: owns its GameObject, stands on a map cell (location), may stand between
/// cells while it walks (position2D), carries a label (worldUI) and is made of systems that it
/// ticks every frame. Entities are pooled by EntityFactory: OnSpawned/Init when taken,
/// OnDespawned when given back.
/// </summary>
public abstract class EntityBase : MonoBehaviour, IECSEntity, IDescriptor
{
    protected EntityUIBase m_WorldUI;
    protected Transform m_SelfTrans;

    /// <summary>
    /// The click area of the entity; disabled for objects that can't be clicked.
    /// </summary>
    public BoxCollider2D trigger;

    /// <summary>
    /// true lets a click reach the entity even when it falls on the UI.
    /// </summary>
    public bool ignoreRaycast;

    public ObjectValidType valid { get; protected set; } = ObjectValidType.ENTITY_INVALID;

    private ECSEntity m_Systems;
    private Vector2Int m_Location;
    private MEvent<Vector2Int> m_OnLocationChange = MEvent<Vector2Int>.Create();
    private MEvent<Vector2> m_OnPositionChange = MEvent<Vector2>.Create();

    public EntityUIBase worldUI
    {
        get
        {
            if (m_WorldUI == null)
            {
                m_WorldUI = GetComponentInChildren<EntityUIBase>(true);
            }
            return m_WorldUI;
        }
    }

    /// <summary>
    /// The map cell the entity stands on.
    /// </summary>
    public Vector2Int location
    {
        get { return m_Location; }
    }

    /// <summary>
    /// The world position of the entity on the map plane.
    /// </summary>
    public Vector2 position2D
    {
        get { return SelfTrans.position; }
    }

    protected Transform SelfTrans
    {
        get
        {
            if (m_SelfTrans == null)
            {
                m_SelfTrans = transform;
            }
            return m_SelfTrans;
        }
    }

    private ECSEntity Systems
    {
        get
        {
            if (m_Systems == null)
            {
                m_Systems = new ECSEntity(this);
            }
            return m_Systems;
        }
    }

    /// <summary>
    /// Sets up the systems after spawning; the entity is then fully displayed.
    /// </summary>
    public virtual void Init()
    {
        m_SelfTrans = transform;
        worldUI?.SetOwner(this);
        valid = ObjectValidType.ENTITY_VALID_DISPLAY;
    }

    public virtual void OnSpawned()
    {
        if (valid == ObjectValidType.ENTITY_INVALID)
        {
            valid = ObjectValidType.ENTITY_VALID;
        }
    }

    /// <summary>
    /// Destroys the systems; the entity must be initialised again before it is shown.
    /// </summary>
    public virtual void OnDespawned()
    {
        m_Systems?.Destroy();
        m_Systems = null;
        valid = ObjectValidType.ENTITY_INVALID;
    }

    /// <summary>
    /// The entity was clicked on the map.
    /// </summary>
    public virtual void OnDown()
    {
    }

    /// <summary>
    /// Puts the entity on a cell at once.
    /// </summary>
    public virtual void SetLocation(Vector2Int targetLocation)
    {
        Vector2 pos = MapManager.LocationToWorldPos(targetLocation);
        SetWorldPosition(pos);
        ChangeLocation(targetLocation);
    }

    /// <summary>
    /// Moves the entity between cells while it walks; reachCell tells that pos is the centre of the
    /// cell walked to, which becomes its location.
    /// </summary>
    public void InternalSetPostion(Vector2 pos, bool reachCell)
    {
        SetWorldPosition(pos);
        if (reachCell)
        {
            ChangeLocation(WorldPosToLocation(pos));
        }
    }

    public MEventHandle AddLocationListener(Action<Vector2Int> listener)
    {
        return m_OnLocationChange.Add(listener);
    }

    public Hotfix.Core.MEventHandle AddPositionListener(Action<Vector2> listener)
    {
        return m_OnPositionChange.Add(listener);
    }

    /// <summary>
    /// The cell whose centre is pos, by inverting the map's cell-to-world mapping.
    /// </summary>
    public static Vector2Int WorldPosToLocation(Vector2 pos)
    {
        Vector2 o = MapManager.LocationToWorldPos(Vector2Int.zero);
        Vector2 ax = MapManager.LocationToWorldPos(new Vector2Int(1, 0)) - o;
        Vector2 ay = MapManager.LocationToWorldPos(new Vector2Int(0, 1)) - o;
        float det = ax.x * ay.y - ax.y * ay.x;
        if (Mathf.Abs(det) < 1e-6f)
        {
            return Vector2Int.zero;
        }
        Vector2 d = pos - o;
        float x = (d.x * ay.y - d.y * ay.x) / det;
        float y = (ax.x * d.y - ax.y * d.x) / det;
        return new Vector2Int(Mathf.RoundToInt(x), Mathf.RoundToInt(y));
    }

    private void SetWorldPosition(Vector2 pos)
    {
        Vector3 p = SelfTrans.position;
        SelfTrans.position = new Vector3(pos.x, pos.y, p.z);
        m_OnPositionChange.Dispatch(pos);
    }

    private void ChangeLocation(Vector2Int loc)
    {
        if (m_Location == loc)
        {
            return;
        }
        m_Location = loc;
        m_OnLocationChange.Dispatch(loc);
    }

    protected virtual void Update()
    {
        m_Systems?.Update(Time.deltaTime);
    }

    protected virtual void OnDestroy()
    {
        m_Systems?.Destroy();
        m_Systems = null;
        m_OnLocationChange.Destroy();
        m_OnPositionChange.Destroy();
        valid = ObjectValidType.ENTITY_INVALID;
    }

    public virtual string GetDescription()
    {
        return string.Empty;
    }

    public virtual Color GetDescriptionColor()
    {
        return Color.white;
    }

    public T AddSystem<T>() where T : ECSSystem, new()
    {
        return Systems.AddSystem<T>();
    }

    public void AddSystem(ECSSystem sys)
    {
        Systems.AddSystem(sys);
    }

    public T GetSystem<T>(bool includeSubclass = false) where T : ECSSystem
    {
        return m_Systems?.GetSystem<T>(includeSubclass);
    }

    public ECSSystem GetSystem(Type type, bool includeSubclass = false)
    {
        return m_Systems?.GetSystem(type, includeSubclass);
    }

    public void RemoveSystem<T>() where T : ECSSystem
    {
        m_Systems?.RemoveSystem<T>();
    }

    public void RemoveSystem(Type type)
    {
        m_Systems?.RemoveSystem(type);
    }
}
