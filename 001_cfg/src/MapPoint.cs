using System;
using UnityEngine;

/// <summary>
/// A cell of a map: the map (floor) index and the cell. Map index 0 marks no point.
/// </summary>
public struct MapPoint : IEquatable<MapPoint>
{
    public static readonly MapPoint invalid = new MapPoint();

    public ushort mapIndex;
    public ushort x;
    public ushort y;

    /// <summary>
    /// A name to show for the point; not part of its identity.
    /// </summary>
    public string name;

    public MapPoint(ushort mapIndex, ushort x, ushort y, string name = null)
    {
        this.mapIndex = mapIndex;
        this.x = x;
        this.y = y;
        this.name = name;
    }

    public bool IsValid()
    {
        return mapIndex != 0;
    }

    public Vector2Int GetLocation()
    {
        return new Vector2Int(x, y);
    }

    public bool Equals(MapPoint other)
    {
        return mapIndex == other.mapIndex && x == other.x && y == other.y;
    }

    public override bool Equals(object obj)
    {
        return obj is MapPoint && Equals((MapPoint)obj);
    }

    public override int GetHashCode()
    {
        return (mapIndex << 16) ^ (x << 8) ^ y;
    }

    public override string ToString()
    {
        return string.Format("{0}({1},{2})", mapIndex, x, y);
    }
}
