/*
 * Declares plain data structs for animation address and header records, recolor animation data,
 * coordinate records, texture block properties and a network message header, plus enums for
 * compression flags, connection close reasons, network operation results and scene loading state.
 * Structs marked with one-byte packing lay out their fields back to back with no padding.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Moli.Core;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 动作地址信息
/// </summary>
public struct AnimationAddrInfo
{
    // anime动画编号
    public uint animationID;

    // 偏移
    public uint offset;
    
    // 动画总数
    public ushort animeCount;
}

public struct AnimationHeader
{
    public ushort direction;
    public ushort type;
    public uint duration;
    public uint frameCount;
    public bool continuity;
    public uint startSpriteID;
    public byte continuityCount;
}

/// <summary>
/// 换色动画数据
/// </summary>
public struct ChangeColorAnimData
{
    public uint changeColorAnimID;
    public string changeColorMat;
    public bool expandTexture;
}

/// <summary>
/// Flags can combine: Compressed with ContainPalette is 3, and all three together are 7.
/// </summary>
[Flags]
public enum CompressFlag
{
    Compressed = 1,
    ContainPalette = 2,
    TrueColor = 4,
}

/// <summary>
/// With one-byte packing this struct is 4 + 4 + 2 = 10 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct CoordAddr
{
    public uint SprNo;
    public int Addr;
    public ushort AnimeCount;
}

/// <summary>
/// Two shorts make a 4-byte record with no padding.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct CoordFrameInfo
{
    public short offsetX;
    public short offsetY;
}

internal struct CoordHeader
{
    public ushort direction;
    public ushort type;
    public uint frameCount;
}

/// <summary>
/// IndexList is a reference, so copies of this struct share one list.
/// </summary>
public struct TextureProperty
{
    public int XBlocks;
    public int YBlocks;
    public List<int> IndexList;
    public int PalNo;
    public uint BitmapNumber;
    public int Expired;
}

/// <summary>
/// Packed to 12 bytes, 2 + 2 + 8; default alignment would pad it to 16 before the long.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct MsgHeader
{
    public ushort BufLen;
    public ushort Cmd;
    public long Timestamp;
}

public enum CloseReason
{
    Normal,                 // 正常退出
    Manual,                 // 手动退出
    CloseByServer,          // close by server
    ServerShutdown,         // Server shutdown
    Error,                  // 客户端错误退出
    SocketException,        // Socket异常
    SwitchRoute,            // 切换线路
    Test,                   // For Test
    Common,                 // 普通断开
    Logout,                 // 登出
}

/// <summary>
/// 网络操作结果
/// </summary>
public enum NetOperationResult
{
    // 失败
    Faild,
    /// <summary>
    /// Failed is an alias of Faild, value zero, so a default-initialized result reads as failure.
    /// </summary>
    Failed = Faild,

    // 成功
    Success,
    
    // 超时
    Timeout,
}

/// <summary>
/// Values run from Idle at zero through Loading to Loaded.
/// </summary>
public enum ESceneLoadState
{
    Idle,
    Loading,
    Loaded,
}
