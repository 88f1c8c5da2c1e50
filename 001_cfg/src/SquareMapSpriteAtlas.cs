/*
 * Loads and caches the tile and building sprite atlases of one map. Load switches maps by
 * releasing the previous atlases through Clear, then loading both atlases synchronously from paths
 * built from the map id. GetTileSprite and GetBuildingSprite look sprites up by numeric id and
 * memoize them for the current map. Destroy releases the atlases and drops both caches.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 方块地图的SpriteAtlas
/// </summary>
public class SquareMapSpriteAtlas
{
    /// <summary>
    /// {0} takes the map id, so map 12 reads assets/res/atlas/map/12/tile.spriteatlas.
    /// </summary>
    private const string mapTileAtlasPathF = "assets/res/atlas/map/{0}/tile.spriteatlas";
    private const string mapBuildingAtlasPathF = "assets/res/atlas/map/{0}/building.spriteatlas";

    private UnityEngine.U2D.SpriteAtlas mTileSpriteAtlas;
    private UnityEngine.U2D.SpriteAtlas mBuildingSpriteAtlas;

    /// <summary>
    /// Set only when the matching atlas loaded, and the getters return null while it is false.
    /// </summary>
    private bool isTileValid;
    private bool isBuildingValid;

    private int tileLoadHandle;
    private int buildingLoadHandle;

    private Dictionary<uint, Sprite> dicTileSpriteCache;
    private Dictionary<uint, Sprite> dicBuildingSpriteCache;

    public int mapId { get; private set; }
    public string path { get; private set; }

    public void Load(int mapId)
    { 
        // Id 0 is ignored, and reloading the current map is skipped.
        if (mapId == 0 || this.mapId == mapId)
            return;

        // Caches are created on first use and survive Clear, which only empties them.
        if (dicTileSpriteCache == null)
            dicTileSpriteCache = new Dictionary<uint, Sprite>();
        if (dicBuildingSpriteCache == null)
            dicBuildingSpriteCache = new Dictionary<uint, Sprite>();

        // Clear runs before mapId is set because it returns early when mapId is 0 and ends by
        // resetting mapId to 0.
        Clear();
        this.mapId = mapId;

        UnityEngine.Object obj;
        // LoadAsset returns the asset directly, so the loaded handler runs at once.
        obj = ExternalAbManager.ResMgr.LoadAsset(string.Format(mapTileAtlasPathF, mapId), typeof(UnityEngine.U2D.SpriteAtlas));
        onTileLoaded(obj);

        obj = ExternalAbManager.ResMgr.LoadAsset(string.Format(mapBuildingAtlasPathF, mapId), typeof(UnityEngine.U2D.SpriteAtlas));
        onBuildingLoaded(obj);
    }

    public void Clear()
    {
        // Nothing has been loaded while mapId is 0, so there is nothing to release.
        if (mapId == 0)
            return;

        if (tileLoadHandle != 0)
        {
            ExternalAbManager.ResMgr.RemoveAssetLoadHandle(tileLoadHandle);
            tileLoadHandle = 0;
        }
        if (buildingLoadHandle != 0)
        {
            ExternalAbManager.ResMgr.RemoveAssetLoadHandle(buildingLoadHandle);
            buildingLoadHandle = 0;
        }

        if (mTileSpriteAtlas != null)
        {
            ExternalAbManager.ResMgr.DisposeAsset(mTileSpriteAtlas);
            mTileSpriteAtlas = null;
        }
        if (mBuildingSpriteAtlas != null)
        {
            ExternalAbManager.ResMgr.DisposeAsset(mBuildingSpriteAtlas);
            mBuildingSpriteAtlas = null;
        }

        if (dicTileSpriteCache != null)
            dicTileSpriteCache.Clear();
        if (dicBuildingSpriteCache != null)
            dicBuildingSpriteCache.Clear();

        // Resetting mapId lets a later Load of the same map reload it.
        mapId = 0;
        isTileValid = isBuildingValid = false;
    }

    private void onTileLoaded(UnityEngine.Object obj)
    {
        tileLoadHandle = 0;
        // A null asset leaves isTileValid false, so GetTileSprite returns null for every id.
        if (obj != null)
        {
            mTileSpriteAtlas = obj as UnityEngine.U2D.SpriteAtlas;
            isTileValid = true;
        }
    }

    private void onBuildingLoaded(UnityEngine.Object obj)
    {
        buildingLoadHandle = 0;
        if (obj != null)
        {
            mBuildingSpriteAtlas = obj as UnityEngine.U2D.SpriteAtlas;
            isBuildingValid = true;
        }
    }

    public Sprite GetTileSprite(uint spriteId)
    {
        if (!isTileValid) return null;

        Sprite sprite;
        // Sprite names are the decimal id, so id 42 looks up "42". The result is cached even when
        // it is null, so a missing sprite costs one atlas lookup per map.
        if (!dicTileSpriteCache.TryGetValue(spriteId, out sprite))
        {
            sprite = mTileSpriteAtlas.GetSprite(spriteId + "");
            dicTileSpriteCache[spriteId] = sprite;
        }
        return sprite;
    }

    public Sprite GetBuildingSprite(uint spriteId)
    {
        if (!isBuildingValid)
            return null;

        Sprite sprite;
        if (!dicBuildingSpriteCache.TryGetValue(spriteId, out sprite))
        {
            // Same lookup as GetTileSprite, against the building atlas and its own cache.
            sprite = mBuildingSpriteAtlas.GetSprite(spriteId + "");
            dicBuildingSpriteCache[spriteId] = sprite;
        }
        return sprite;
    }

    /// <summary>
    /// Unlike Clear, this drops the caches instead of emptying them, and a later Load recreates
    /// them.
    /// </summary>
    public void Destroy()
    {
        if (tileLoadHandle != 0)
        {
            ExternalAbManager.ResMgr.RemoveAssetLoadHandle(tileLoadHandle);
            tileLoadHandle = 0;
        }
        if (buildingLoadHandle != 0)
        {
            ExternalAbManager.ResMgr.RemoveAssetLoadHandle(buildingLoadHandle);
            buildingLoadHandle = 0;
        }

        if (mTileSpriteAtlas != null)
        {
            ExternalAbManager.ResMgr.DisposeAsset(mTileSpriteAtlas);
            mTileSpriteAtlas = null;
        }
        if (mBuildingSpriteAtlas != null)
        {
            ExternalAbManager.ResMgr.DisposeAsset(mBuildingSpriteAtlas);
            mBuildingSpriteAtlas = null;
        }

        dicTileSpriteCache = null;
        dicBuildingSpriteCache = null;
    }
}
