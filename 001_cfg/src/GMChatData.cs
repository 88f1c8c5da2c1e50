/*
 * Event ids for the GM chat and two plot-entry records; the records carry the same id, image-count
 * and type fields and differ only in what the title field is named.
 */
using System;

public enum GMCHAT_EVENT
{
    RED_DOT,
    NEW_MESSAGE,
    REFRESH_CUSTOM,
    IMAGE_MESSAGE,
    INPUT_MESSAGE,
    LOADING,
    CLIP_BOARD,
    STATUS,
}

public struct GMStoryItem
{
    /// <summary>显示剧情名称</summary>
    public string SecretName;
    /// <summary>剧情Id</summary>
    public int Id;
    /// <summary>剧情图片个数</summary>
    public int ImageNumber;
    /// <summary>剧情类型/// 1.补给,2.战斗</summary>
    public int Type;
}

public struct GMPetStoryItem
{
    /// <summary>显示剧情名称</summary>
    public string Name;
    /// <summary>剧情Id</summary>
    public int Id;
    /// <summary>剧情图片个数</summary>
    public int ImageNumber;
    /// <summary>剧情类型/// 1.补给,2.战斗</summary>
    public int Type;
}
