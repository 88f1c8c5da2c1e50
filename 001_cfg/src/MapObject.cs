/*
 * Wraps a map sprite GameObject together with its grid location, world position and validity.
 * SetLocation converts col and row to a world position and moves the transform there. SetValid
 * then either shows the object at that position or parks it at invalidPosition, and CleanState
 * resets an object for reuse. MapTile adds only a tile id.
 */
using UnityEngine;

public struct MapNpcInfo
{
    public MapPoint mapPoint;
    public MapNpcType npcType;

    /// <summary>
    /// Validity depends on the map point alone; the NPC type is not checked.
    /// </summary>
    public bool IsValid() { return mapPoint.IsValid(); }
}

public struct TileInfoTmp
{
    public int locId;
    public int row;
    public int col;
    public uint spriteId;

    public TileInfoTmp(int locId, int row, int col, uint spriteId)
    {
        this.locId = locId;
        this.row = row;
        this.col = col;
        this.spriteId = spriteId;
    }
}

public class MapObject
{
    /// <summary>
    /// Static, so every MapObject shares one value.
    /// </summary>
    public static EMapDatType curMapDatType;

    protected SpriteRenderer spRender;
    protected Vector3 position3D;

    protected MapManager mapMgr;

    public EMapTileType type { get; private set; }
    public int row { get; private set; }
    public int col { get; private set; }
    public int locId { get; private set; }
    public Vector2 position { get; private set; }
    public Transform transform { get; private set; }
    public GameObject gameObject { get; private set; }
    public bool isValid { get; protected set; }

    protected static readonly Vector3 invalidPosition = new Vector3(-999999.0f, -999999.0f, -999999.0f);

    #region MapObject
    public MapObject(Transform transform, EMapTileType type)
    {
        this.transform = transform;
        this.type = type;
        this.gameObject = transform.gameObject;
        spRender = gameObject.GetComponent<SpriteRenderer>();

        mapMgr = MonoSingleton<MapManager>.instance;
    }

    public void SetSprite(Sprite sprite)
    {
        spRender.sprite = sprite;
        if (sprite != null)
        {
            // Size comes from the sprite's pixel rect at 0.01 units per pixel, and map tiles get
            // one extra pixel of height. A 128 x 64 sprite gives 1.28 x 0.65 for a tile and 1.28 x
            // 0.64 otherwise.
            spRender.size = type == EMapTileType.MapTile ? (sprite.rect.size + Vector2.up) * 0.01f : sprite.rect.size * 0.01f;
        }
    }

    public virtual void SetValid(bool valid)
    {
        isValid = valid;
        // Only SetLocation sets position3D, so call it before SetValid(true) to show the object at
        // its cell.
        transform.localPosition = isValid ? position3D : invalidPosition;
    }

    protected virtual void locationChange()
    {
        // The Vector2 converts to a Vector3 with z = 0.
        position3D = position;
        transform.localPosition = position3D;
    }
    
    /// <summary>
    /// Resets the location fields and hides the object. position and position3D keep their old
    /// values until the next SetLocation.
    /// </summary>
    public virtual void CleanState()
    {
        locId = 0;
        row = col = 0;
        SetValid(false);
        SetSprite(null);
    }

    public void SetLocation(int locId, int col, int row)
    {
        this.locId = locId;
        this.col = col;
        this.row = row;
        position = MapManager.LocationToWorldPos(col, row);

        locationChange();
    }

    /// <summary>
    /// Only drops this wrapper's references and clears the sprite; the GameObject itself stays in
    /// the scene. A second call returns at once because gameObject is already null.
    /// </summary>
    public virtual void Destroy()
    {
        if (gameObject == null)
            return;

        gameObject = null;
        transform = null;
        spRender.sprite = null;
        spRender = null;
        mapMgr = null;
    }
    #endregion MapObject
}

/// <summary>
/// 地表
/// </summary>
public class MapTile : MapObject
{ 
    public Vector2Int tileId;

    public MapTile(Transform transform, Vector2Int tileId) : base(transform, EMapTileType.MapTile)
    {
        this.tileId = tileId;
    }

    protected override void locationChange()
    {
        base.locationChange();
    }
}
