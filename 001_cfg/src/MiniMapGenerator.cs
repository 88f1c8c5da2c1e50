/*
 * Renders the area around the player as a diamond-projected minimap into one of two textures, and
 * converts between minimap pixels and world tiles. InitAutoMapColor loads a table of palette
 * indices in the background, and SetMapData supplies the tile and object grids. GenerateMiniMap
 * creates both textures on its first call, waits until the grids exist, then draws. DrawMiniMap
 * cancels any earlier draw that is still running and starts a new one. Colors are computed on a
 * worker thread, tiles first and then object footprints over them, then projected into the texture
 * and uploaded after the await.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using cfg.Npc;
using System;
using System.Threading.Tasks;
using System.Threading;
using cfg;
using System.IO;
using UniRx;

public class MiniMapGenerator
{
    private Texture2D m_MiniMapTextureToDraw;
    private Texture2D m_LargeMiniMapTextureToDraw;

    public Texture miniMapTextureToDraw { get { return m_MiniMapTextureToDraw; } }
    public Texture largeMiniMapTextureToDraw { get { return m_LargeMiniMapTextureToDraw; } }

    // 小地图画布尺寸
    public const int MINI_MAP_DRAW_SIZE = 130;
    // 大地图画布尺寸
    public const int LARGE_MAP_DRAW_SIZE = 100;

    bool m_HasInitMiniMap = false;

    /// <summary>
    /// Indexed by tile or graphic ID, each byte is a palette index. The table stays null until
    /// ReadAutoMapColor succeeds, and m_AutoColorSize stays 0 meanwhile, so the range checks keep
    /// lookups out of it.
    /// </summary>
    byte[] s_AutoMapColorTbl = null;
    int m_AutoColorSize = 0;

    // 当前地图宽高
    int s_mapWidth;
    int s_mapHeight;

    /// <summary>
    /// Belongs to the most recent draw; CancelDrawing cancels it, disposes it and clears it.
    /// </summary>
    System.Threading.CancellationTokenSource cancellationTokenSource;

    // 当前地图数据
    ushort[,] m_TileData = null;
    uint[,] m_ObjectData;
    MapData curMapData;

    public void InitAutoMapColor()
    {
        var filename = Path.Combine(GlobalDefine.MAP_PATH, "auto.dat");
        // The file read runs through UniRx instead of on the caller, and its true/false result is
        // not observed.
        Observable.Start(() => { ReadAutoMapColor(filename); }).Subscribe();
    }

    bool ReadAutoMapColor(string filename)
    {
        FileInfo fileInfo = new FileInfo(filename);

        // A missing file leaves the table null, so every tile and object falls back to palette
        // entry 168.
        if (!fileInfo.Exists)
        {
            return false;
        }

        BinaryReader binReader = new BinaryReader(fileInfo.OpenRead());
        const ushort HEADER_TILE_AUTOMAP = 2;
        ushort version = binReader.ReadUInt16();

        // Only header version 2 is accepted.
        if (HEADER_TILE_AUTOMAP != version)
        {
            binReader.Close();
            return false;
        }

        // Three 32-bit header fields follow the version and are skipped unread.
        binReader.ReadInt32();

        binReader.ReadInt32();

        binReader.ReadInt32();

        // All bytes after the header form the table, so byte k is the palette index for ID k.
        s_AutoMapColorTbl = binReader.ReadBytes((int)(binReader.BaseStream.Length - binReader.BaseStream.Position));
        m_AutoColorSize = s_AutoMapColorTbl.Length;
        binReader.Close();

        return true;
    }

    // 初始化绘制生活地图
    public IEnumerator GenerateMiniMap(MAP_MIN_TYPE mapSort)
    {

        // The textures and the large-map marker scale are set only once, on the first call.
        if (!m_HasInitMiniMap)
        {
            m_MiniMapTextureToDraw = CreateTexture(MINI_MAP_DRAW_SIZE, MINI_MAP_DRAW_SIZE);
            m_LargeMiniMapTextureToDraw = CreateTexture(LARGE_MAP_DRAW_SIZE, LARGE_MAP_DRAW_SIZE);
            WorldMapPanel.largeMapMarkPostionScale = 1.5f;
            m_HasInitMiniMap = true;
        }
        // Checks each frame until SetMapData has supplied both grids.
        yield return new WaitUntil(() => {return m_TileData != null && m_ObjectData != null; });
        DrawMiniMap(mapSort);
    }

    private Texture2D CreateTexture(int width, int height)
    {
        // A w-by-h cell window projects to texture x from 1 up to 2w+2h-3 and y from 0 up to 2h-2
        // when w equals h, so a 4w-by-2h texture holds it; 130 gives 520x260.
        return new Texture2D(width * 4, height * 2, TextureFormat.RGBA32, false);
    }

    public void CancelDrawing()
    {
        if (cancellationTokenSource != null)
        {
            cancellationTokenSource.Cancel();
            cancellationTokenSource.Dispose();
        }
        cancellationTokenSource = null;
    }

    public async void DrawMiniMap(MAP_MIN_TYPE mapSort)
    {
        // Each call gets a fresh token, so a computation from an earlier call that is still in its
        // background phase is abandoned.
        CancelDrawing();
        cancellationTokenSource = new CancellationTokenSource();
        // Any other MAP_MIN_TYPE value draws nothing.
        if (mapSort == MAP_MIN_TYPE.MINI)
        {
            await DrawMiniMapTextureAsync(m_MiniMapTextureToDraw, MINI_MAP_DRAW_SIZE, MINI_MAP_DRAW_SIZE, cancellationTokenSource.Token);
        }
        else if (mapSort == MAP_MIN_TYPE.LARGE)
        {
            await DrawMiniMapTextureAsync(m_LargeMiniMapTextureToDraw, LARGE_MAP_DRAW_SIZE, LARGE_MAP_DRAW_SIZE, cancellationTokenSource.Token);
        }
    }

    // 读取地图数据
    public void SetMapData(MapData mapData)
    {
        curMapData = mapData;
        m_TileData = mapData.tileData;
        m_ObjectData = mapData.objectData;
        s_mapWidth = m_TileData.GetLength(0);
        s_mapHeight = m_TileData.GetLength(1);
    }

    // 绘制小地图
    public async Task DrawMiniMapTextureAsync(Texture2D texture, int width, int height, CancellationToken cancellationToken)
    {
        // Before SetMapData has run, the call returns without touching the texture.
        if (m_TileData == null || m_ObjectData == null) return;

        int textureWidth = texture.width;
        int textureHeight = texture.height;

        // The window is centred on the player. A location of (500,300) with a size of 130 gives
        // the origin (435,235).
        Vector2Int halfSize = new Vector2Int(width / 2, height / 2);
        Vector2Int miniMapOriginal = PlayerDataHolder.location - halfSize;

        try
        {
            // Computing the colors and projecting them both run on the thread pool. SetPixels and
            // Apply run after the await, on the context that started the draw.
            Color[] textureColors = await Task.Run(() =>
            {
                // 在后台线程中计算颜色
                cancellationToken.ThrowIfCancellationRequested();

                Color[] colors = CalculateMiniMapColors(miniMapOriginal, width, height);

                cancellationToken.ThrowIfCancellationRequested();



                return PrepareTextureColors(textureWidth, textureHeight, width, height, colors);
            }, cancellationToken);

            texture.SetPixels(textureColors);
            texture.Apply();
        }
        catch (OperationCanceledException)
        {
            // 捕获任务被取消的异常
        }
    }

    // 准备贴图数据
    Color[] PrepareTextureColors(int textureWidth, int textureHeight, int width, int height, Color[] colors)
    {
        // Pixels that no cell covers keep the default Color, which is transparent black.
        Color[] textureColors = new Color[textureWidth * textureHeight];
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                // Each cell step moves 2 pixels in texture x. Cell (0,0) maps to (1,h-1), cell
                // (1,0) to (3,h) and cell (0,1) to (3,h-2).
                Vector2Int textureCoordinate = new Vector2Int(1, height - 1) + new Vector2Int(2, 1) * x + new Vector2Int(2, -1) * y;
                SetSurroundingPixelsInArray(textureColors, textureWidth, textureCoordinate, colors[y * width + x]);
            }
        }

        return textureColors;
    }

    // 计算小地图像素信息
    Color[] CalculateMiniMapColors(Vector2Int miniMapOriginal, int width, int height)
    {
        Color[] colors = new Color[width * height];

        // BMAP data reads precomputed colors bounded by curMapData's width and height. Other data
        // looks up palette colors from the tile grid and then overlays objects.
        if (curMapData.type == EMapDatType.BMAP_FLAG)
        {
            // bmap 绘制地舆图
            int mapWidth = curMapData.width;
            int mapHeight = curMapData.height;

            Color[,] miniMapColors = curMapData.miniMapColors;

            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                {
                    int x = miniMapOriginal.x + i;
                    int y = miniMapOriginal.y + j;

                    if (x >= 0 && x < mapWidth && y >= 0 && y < mapHeight)
                    {
                        colors[j * width + i] = miniMapColors[x, y];
                    }
                    else
                    {
                        colors[j * width + i] = Color.black;
                    }
                }
            }
        }
        else
        {
            // map 绘制生活地图
            int xMax = s_mapWidth - 1;
            int yMax = s_mapHeight - 1;

            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                {
                    int x = miniMapOriginal.x + i;
                    int y = miniMapOriginal.y + j;
                    //像素点的坐标x与y在地图范围内
                    if (x >= 0 && x <= xMax && y >= 0 && y <= yMax)
                    {
                        int colorIndex = 0;
                        int tile = m_TileData[x, y];
                        // Only IDs above 999 that fall inside the table are looked up. A table
                        // byte of 0, or an ID outside that range, selects palette entry 168; for
                        // example, tile 1500 whose byte is 0 gets entry 168.
                        if (tile > 999 && tile < m_AutoColorSize)
                        {
                            colorIndex = s_AutoMapColorTbl[tile];
                        }

                        colors[j * width + i] = Palette.CurrentPalette.colors[colorIndex == 0 ? 168 : colorIndex]; //将像素颜色赋到颜色变量
                    }
                    //像素点的坐标x与y不地图范围内
                    else
                    {
                        colors[j * width + i] = Color.black; //将像素颜色设置为黑色
                    }
                }
            }

            // 绘制物件地图
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    int x = miniMapOriginal.x + i;
                    int y = miniMapOriginal.y + j;
                    //像素点的坐标x与y在地图范围内
                    if (x >= 0 && x <= xMax && y >= 0 && y <= yMax)
                    {
                        ShowObjectOnMiniMap(i, j, width, height, m_ObjectData[x, y], colors);

                    }
                }
            }
        }

        return colors;
    }

    private void ShowObjectOnMiniMap(int px, int py, int mw, int mh, uint graphicId, Color[] colors)
    {
        // Graphic ID 0 means the cell has no object.
        if (graphicId == 0) return;

        // The footprint spans pic.atarix by pic.atariy cells from the object's cell toward larger
        // x and y, and is clipped to the window.
        StaticPicInfo pic = ExternalAbManager.GetStaticPicInfo(graphicId);


        int colorIndex = 0;

        if (graphicId > 999 && graphicId < m_AutoColorSize)
        {
            colorIndex = s_AutoMapColorTbl[graphicId];
        }


        Color32 color = Palette.CurrentPalette.colors[colorIndex == 0 ? 168 : colorIndex]; //将像素颜色赋到颜色变量

        // 绘制像素点信息
        for (int i = 0; i < pic.atarix; i++)
        {
            for (int j = 0; j < pic.atariy; j++)
            {
                int x = px + i;
                int y = py + j;
                if (x >= 0 && x < mw && y >= 0 && y < mh)
                {
                    colors[(py + j) * mw + px + i] = color;
                }
            }
        }
    }

    /// <summary>
    /// Cells sit 2 pixels apart in x. Writing the centre pixel, its left and right neighbours and
    /// the pixel above lets neighbouring cells tile without gaps.
    /// </summary>
    private void SetSurroundingPixelsInArray(Color[] textureColors, int textureWidth, Vector2Int coordinate, Color color)
    {
        SetPixelInArray(textureColors, textureWidth, coordinate.x, coordinate.y, color);
        SetPixelInArray(textureColors, textureWidth, coordinate.x - 1, coordinate.y, color);
        SetPixelInArray(textureColors, textureWidth, coordinate.x + 1, coordinate.y, color);
        SetPixelInArray(textureColors, textureWidth, coordinate.x, coordinate.y + 1, color);
    }

    private void SetPixelInArray(Color[] textureColors, int textureWidth, int x, int y, Color color)
    {
        // The height is derived from the array length. Writes outside the texture are dropped.
        if (x >= 0 && x < textureWidth && y >= 0 && y < textureColors.Length / textureWidth)
        {
            textureColors[y * textureWidth + x] = color;
        }
    }

    // 将世界坐标位置转换成小地图像素坐标
    public static Vector2 LocationToMiniMapPos(float scale, Vector2Int location, Vector2Int centerLocationOnWorld)
    {
        Vector2Int offsetPosition = location - centerLocationOnWorld;
        Vector2Int xa = new Vector2Int(2, 1);
        Vector2Int xb = new Vector2Int(2, -1);

        return (Vector2)(xa * offsetPosition.x + xb * offsetPosition.y) * scale;
    }

    /// <summary>
    /// Inverts LocationToMiniMapPos. A pixel (2(dx+dy), dx-dy) gives x+2y = 4dx and x-2y = 4dy. At
    /// scale 1, pixel (6,1) gives 8/4 = 2 and 4/4 = 1, so the offset is (2,1). The int casts
    /// truncate toward zero.
    /// </summary>
    public bool CalculateWorldLocation(float scale, Vector2 pixelLocation,Vector2Int playerLocation, out Vector2Int location)
    {
        pixelLocation /= scale;
        float subtractionValue = pixelLocation.x + 2 * pixelLocation.y;
        float additionValue = pixelLocation.x - 2 * pixelLocation.y;

        int xOffset = (int)(subtractionValue / 4);
        int yOffset = (int)(additionValue / 4);

        location = new Vector2Int(playerLocation.x + xOffset, playerLocation.y + yOffset);
        // Bounds are checked against MapManager's current map rather than curMapData. The location
        // is written out even when the result is false.
        if (location.x >= 0 && location.x < MonoSingleton<MapManager>.instance.currentMapData.width && location.y >= 0 && location.y < MonoSingleton<MapManager>.instance.currentMapData.height)
        {
            return true;
        }
        return false;
    }
}
