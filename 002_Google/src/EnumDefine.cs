/*
 * Collects shared enums for website options, channel ids, package types, button drawing styles,
 * compression and download progress, file locations, log levels, hash algorithms and UI languages.
 * Several members are aliases that share a value with another member, so a stored value cannot
 * tell which of the two names was used.
 */
using System;
using System.ComponentModel;

public enum ESoftWebsiteOption
{
    None,
    /// <summary>
    /// NULL is the same value as None, zero.
    /// </summary>
    NULL = None,
    DownLoad,
    Open,
}

public enum EChanelId
{
    None = 0,
    Official = 1,
    KeFu = 2,
    Advanced = 3,
}

public enum EMasterPackageType
{
    Normal,
    Simple,
    Full,
    /// <summary>
    /// NormalDecompress takes the next implicit value, three.
    /// </summary>
    NormalDecompress
}

// 时间段
public enum TimeSection
{
    // 正午
    Noon,

    // 傍晚
    Evening,

    // 夜晚
    Night,
    
    // 早晨
    Morning,

    // 白天
    Day = Noon,
}

/// <summary>
/// Flags lets styles combine, so SameLine with AlignRight is 6 and Default, 0, means no option set.
/// </summary>
[Flags]
public enum EButtonMethodStyle
{
    Default = 0,
    OnlyDrawButton = 1,
    SameLine = 2,
    AlignRight = 4,
}

public enum ECompressState
{
    Idle = 0,
    Compressing = 1,
    Pause = 2,
    Complete = 3,
}

public enum EDownLoadModel
{
    OnlyWriteFile = 1,
    OnlyWriteMemory = 2,
    /// <summary>
    /// Three equals OnlyWriteFile OR OnlyWriteMemory, though the enum has no Flags attribute.
    /// </summary>
    WriteFileAndMemory = 3,
}

public enum EDownLoadState
{
    Idle = 0,
    RequestHead = 1,
    Downing = 2,
    Exception = 3,
    Checking = 4,
    Over = 5,
    /// <summary>
    /// Error is an alias of Exception, so both are three.
    /// </summary>
    Error = Exception,
}

/// <summary>
/// Numbering starts at one, so the default value zero matches no named state.
/// </summary>
public enum EDowningFileState
{
    WaitLoad = 1,
    Loading = 2,
    LoadComplete = 3,
    WaitDecompress = 4,
    Decompressing = 5,
    DecompressComplete = 6,
    WaitVerify = 7,
    Verifing = 8,
    VerifyComplete = 9,
}

public enum EFileStructure
{
    InWeb = 0,
    InAssetPath = 1,
    InStreamingPath = 2,
    InResourcesPath = 3,
    /// <summary>
    /// File is an alias of InAssetPath, value one.
    /// </summary>
    File = InAssetPath,
}

public enum ELogLevel
{
    /// <summary>
    /// Values rise from DontLog to Warning, with Warning at four above Debug at three.
    /// </summary>
    DontLog = 0,
    Exception = 1,
    Error = 2,
    Debug = 3,
    Warning = 4,
}

public enum EWebFileState
{
    Normal = 0,
    CompressWith7Z = 1,
    /// <summary>
    /// SevenZipFile is an alias of CompressWith7Z, value one.
    /// </summary>
    SevenZipFile = CompressWith7Z,
}

public enum HashType
{
    MD5 = 0,
    SHA1 = 1,
    SHA256 = 2,
    SHA384 = 3,
    SHA512 = 4,
}

public enum LanguageType
{
    /// <summary>
    /// Each Description holds the language's own display name, readable through
    /// System.ComponentModel.
    /// </summary>
    [Description("简体中文")]
    SimpleChinese = 0,
    [Description("繁體中文")]
    TraditionalChinese = 1,
    [Description("English")]
    English = 2,
    [Description("日本語")]
    Japanese = 3,
    [Description("한국어")]
    Korean = 4,
    [Description("Español")]
    Spanish = 5,
    [Description("Русский язык")]
    Russian = 6,
    [Description("Français")]
    French = 7,
}
