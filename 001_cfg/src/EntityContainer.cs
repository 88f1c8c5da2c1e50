using System;
using System.Collections.Generic;

/// <summary>
/// The entities of the current map other than the player, by objindex, with the NPC id to objindex
/// map and the stalls the player has looked at.
/// </summary>
public static class EntityContainer
{
    public static Dictionary<int, EntityBase> entities = new Dictionary<int, EntityBase>();

    /// <summary>
    /// Objindex of each NPC by its NPC id.
    /// </summary>
    public static Dictionary<int, int> NpcObjs = new Dictionary<int, int>();

    private static readonly Dictionary<string, CharacterEntity> s_Stalls = new Dictionary<string, CharacterEntity>();
    private static readonly HashSet<string> s_VisitedStalls = new HashSet<string>();

    public static bool Contains(int objindex)
    {
        return entities.ContainsKey(objindex);
    }

    public static void ForEach(Action<EntityBase> action)
    {
        foreach (EntityBase entity in new List<EntityBase>(entities.Values))
        {
            if (entity != null)
            {
                action(entity);
            }
        }
    }

    /// <summary>
    /// Removes the object from the map and returns its entity to the pool.
    /// </summary>
    public static void Remove(int objindex)
    {
        EntityDataHolder.characterDatas.Remove(objindex);
        if (entities.TryGetValue(objindex, out EntityBase entity))
        {
            entities.Remove(objindex);
            RemoveStallRelation(entity);
            if (entity != null)
            {
                EntityFactory.Despawn(entity.transform);
            }
        }
    }

    /// <summary>
    /// Removes every entity of the map and returns them to the pool; the record of visited stalls
    /// stays.
    /// </summary>
    public static void Clear()
    {
        foreach (EntityBase entity in entities.Values)
        {
            if (entity != null)
            {
                EntityFactory.Despawn(entity.transform);
            }
        }
        entities.Clear();
        NpcObjs.Clear();
        s_Stalls.Clear();
        EntityDataHolder.characterDatas.Clear();
        foreach (NPCEntity npc in EntityDataHolder.characterDownDatas.Values)
        {
            npc.clickdisposable?.Dispose();
        }
        EntityDataHolder.characterDownDatas.Clear();
    }

    /// <summary>
    /// Links a vendor entity to the id of its stall.
    /// </summary>
    public static void AddStallRelation(string stallId, CharacterEntity entity)
    {
        s_Stalls[stallId] = entity;
    }

    public static bool IsStallVisited(string stallId)
    {
        return s_VisitedStalls.Contains(stallId);
    }

    /// <summary>
    /// Records the stall as looked at and returns its vendor entity, or null when it is not on the map.
    /// </summary>
    public static CharacterEntity StallVisit(string stallId)
    {
        s_VisitedStalls.Add(stallId);
        s_Stalls.TryGetValue(stallId, out CharacterEntity entity);
        return entity;
    }

    private static void RemoveStallRelation(EntityBase entity)
    {
        foreach (var pair in s_Stalls)
        {
            if (pair.Value == entity)
            {
                s_Stalls.Remove(pair.Key);
                return;
            }
        }
    }
}
