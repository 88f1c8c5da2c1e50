/*
 * Groups world map config entries by map id at init, and runs minimap generation as a coroutine on
 * the launcher object. GenerateMinMap stops any generation still running before starting a new
 * one, and the wrapper clears its handle when it ends, so at most one runs at a time. OnDestroy
 * cancels drawing, clears the map groups and stops the coroutine.
 */
using cfg;
using cfg.Map;
using Hotfix.Core;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class MiniMapManager : Manager<MiniMapManager>
{
    /// <summary>
    /// Each map id maps to its config entries in config order; a map id with no entries has no key.
    /// </summary>
    public Dictionary<int, List<WorldMapInfoConfig>> MapInfoDic;
    public MEvent<MINI_MAP_TYPE_EVENT, object> OnEvent = null;
    public MiniMapGenerator MiniMapGenerator;
    public bool CanDrawMinimap { get; set; }

    /// <summary>
    /// Handle of the running generation coroutine; null when idle.
    /// </summary>
    Coroutine m_MiniMapCoroutine;

    protected override void OnInit()
    {
        base.OnInit();
        OnEvent = MEvent<MINI_MAP_TYPE_EVENT, object>.Create();
        MiniMapGenerator = new MiniMapGenerator();
        InitMapConfig();
    }

    protected override void OnDisConnect()
    {
    }

    protected override void OnDestroy()
    {
        MiniMapGenerator.CancelDrawing();
        MiniMapGenerator = null;
        foreach (var item in MapInfoDic)
        {
            item.Value.Clear();
        }
        MapInfoDic.Clear();
        MapInfoDic = null;
        OnEvent.Destroy();
        OnEvent = null;
        if (m_MiniMapCoroutine != null)
        {
            GameManager.Launcher.StopCoroutine(m_MiniMapCoroutine);
        }
        m_MiniMapCoroutine = null;
    }

    private void InitMapConfig()
    {
        MapInfoDic = new Dictionary<int, List<WorldMapInfoConfig>>();
        var tbSkillInfo = Manager<ConfigManager>.Instance.GetTbWorldMapInfoConfig();
        List<WorldMapInfoConfig> worldMapInfoConfigs = tbSkillInfo.DataList;
        for (int i = 0; i < worldMapInfoConfigs.Count; i++)
        {
            // Creates the list on a map id's first appearance. For example, entries with map ids
            // 5, 5 and 7 give two keys, with two entries under 5.
            if (!MapInfoDic.ContainsKey(worldMapInfoConfigs[i].MapId))
            {
                MapInfoDic.Add(worldMapInfoConfigs[i].MapId, new List<WorldMapInfoConfig>());
            }
            MapInfoDic[worldMapInfoConfigs[i].MapId].Add(worldMapInfoConfigs[i]);
        }
    }

    public void GenerateMinMap(MAP_MIN_TYPE type)
    {
        if (m_MiniMapCoroutine != null)
        {
            GameManager.Launcher.StopCoroutine(m_MiniMapCoroutine);
        }
        // The previous run is stopped before the new one starts, so two generations never draw at
        // once.
        m_MiniMapCoroutine = GameManager.Launcher.StartCoroutine(_GenerateMinMap(type));
    }

    /// <summary>
    /// Clears the handle only after the generator's yield completes; a stopped run never reaches
    /// that line, and GenerateMinMap overwrites the handle instead.
    /// </summary>
    private IEnumerator _GenerateMinMap(MAP_MIN_TYPE type)
    {
        yield return MiniMapGenerator.GenerateMiniMap(type);
        m_MiniMapCoroutine = null;
    }
}
