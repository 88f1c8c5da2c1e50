using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The cells of one map: tile, object and event grids, indexed [x, y], and the walkable grid the
/// path finder reads (hitData: 0 walkable, 1 blocked). The server sends the grids region by region
/// and the client keeps them in a cache file per map (width, height, then the three grids as
/// ushorts, row by row).
/// </summary>
public class MapData
{
    /// <summary>
    /// The bits of a cell's event data that the server sets (the others are client flags).
    /// </summary>
    public const ushort EVENT_MASK = 0x0FFF;

    public EMapDatType type = EMapDatType.None;
    public int width;
    public int height;
    public string fileName;
    public ushort[,] tileData;
    public uint[,] objectData;
    public ushort[,] eventData;
    public byte[,] hitData;
    public Color[,] miniMapColors;

    public Vector2Int size
    {
        get { return new Vector2Int(width, height); }
    }

    /// <summary>
    /// A blank map of the given size: every cell walkable, nothing received yet.
    /// </summary>
    public void InitMazeMapData(int maxX, int maxY)
    {
        type = EMapDatType.AMAP_FLAG;
        width = Mathf.Max(0, maxX);
        height = Mathf.Max(0, maxY);
        tileData = new ushort[width, height];
        objectData = new uint[width, height];
        eventData = new ushort[width, height];
        hitData = new byte[width, height];
        miniMapColors = new Color[width, height];
    }

    /// <summary>
    /// Reads the cache file of a map; when it is missing the map is blank, defaultWidth x
    /// defaultHeight. Walkability is computed when loadWalkable.
    /// </summary>
    public bool LoadFromFile(bool loadWalkable, string path, int floor, int defaultWidth, int defaultHeight)
    {
        fileName = path;
        if (string.IsNullOrEmpty(path) || !File.Exists(path))
        {
            InitMazeMapData(defaultWidth, defaultHeight);
            return false;
        }
        using (var reader = new BinaryReader(File.OpenRead(path)))
        {
            InitMazeMapData(reader.ReadInt32(), reader.ReadInt32());
            ReadGrid(reader, tileData);
            ReadGrid(reader, objectData);
            ReadGrid(reader, eventData);
        }
        if (loadWalkable)
        {
            LoadWalkableData(0, 0, width, height);
        }
        return true;
    }

    /// <summary>
    /// Writes the whole map to its cache file; the region x1..x2, y1..y2 is what changed.
    /// </summary>
    public void SaveMap(int id, int floor, int x1, int y1, int x2, int y2)
    {
        string path = MapManager.GetMapFileNameByFloor(id, PlayerDataHolder.serverNumber, floor);
        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
        using (var writer = new BinaryWriter(File.Create(path)))
        {
            writer.Write(width);
            writer.Write(height);
            WriteGrid(writer, tileData);
            WriteGrid(writer, objectData);
            WriteGrid(writer, eventData);
        }
        fileName = path;
    }

    /// <summary>
    /// Every cell walkable: the path finder of another map then only checks the cells it has.
    /// </summary>
    public void LoadFullWalkableData()
    {
        hitData = new byte[width, height];
    }

    /// <summary>
    /// Computes the walkable cells of the region x1..x2, y1..y2 (ends excluded) from the pictures
    /// on them: a cell is blocked by a tile or object picture that has a hit area. An object blocks
    /// atarix x atariy cells from its own cell.
    /// </summary>
    public void LoadWalkableData(int x1, int y1, int x2, int y2)
    {
        if (hitData == null)
        {
            hitData = new byte[width, height];
        }
        x1 = Mathf.Max(0, x1);
        y1 = Mathf.Max(0, y1);
        x2 = Mathf.Min(width, x2);
        y2 = Mathf.Min(height, y2);
        for (int x = x1; x < x2; x++)
        {
            for (int y = y1; y < y2; y++)
            {
                hitData[x, y] = (byte)(IsBlockedCell(x, y) ? 1 : 0);
            }
        }
        for (int x = x1; x < x2; x++)
        {
            for (int y = y1; y < y2; y++)
            {
                if (objectData == null || objectData[x, y] == 0)
                {
                    continue;
                }
                StaticPicInfo pic = ExternalAbManager.GetStaticPicInfo(objectData[x, y]);
                if (!pic.IsValid || pic.hit == 0)
                {
                    continue;
                }
                for (int i = 0; i < Mathf.Max(1, (int)pic.atarix); i++)
                {
                    for (int j = 0; j < Mathf.Max(1, (int)pic.atariy); j++)
                    {
                        if (x + i < width && y + j < height)
                        {
                            hitData[x + i, y + j] = 1;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The server's event number of a cell; 0 for none.
    /// </summary>
    public int GetEvent(int x, int y)
    {
        if (eventData == null || x < 0 || y < 0 || x >= width || y >= height)
        {
            return 0;
        }
        return eventData[x, y] & EVENT_MASK;
    }

    public bool IsWalkable(int x, int y)
    {
        return x >= 0 && y >= 0 && x < width && y < height && hitData != null && hitData[x, y] == 0;
    }

    private bool IsBlockedCell(int x, int y)
    {
        if (tileData != null && tileData[x, y] != 0)
        {
            StaticPicInfo pic = ExternalAbManager.GetStaticPicInfo(tileData[x, y]);
            return pic.IsValid && pic.hit != 0;
        }
        return false;
    }

    private void ReadGrid(BinaryReader reader, Array grid)
    {
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                ushort value = reader.ReadUInt16();
                grid.SetValue(grid is uint[,] ? (object)(uint)value : value, x, y);
            }
        }
    }

    private void WriteGrid(BinaryWriter writer, Array grid)
    {
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                writer.Write(Convert.ToUInt16(grid.GetValue(x, y)));
            }
        }
    }
}
