/*
 * Loads a table of static picture records once from a binary asset and serves lookups and sprite
 * loads by picture id. Init must run before any other method, because it fills the static
 * dictionary and stores ResourceManager.Instance in ResMgr. Unknown ids give the default record,
 * null, or a cleared loader rather than an error. Asynchronous loads go through ResMgr, or through
 * a SpriteLoader on the target object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;


//图片文件信息
public struct StaticPicInfo
{
    /// <summary>
    /// Default has Id 0, so IsValid is false. GetStaticPicInfo returns it for unknown ids.
    /// </summary>
    public static readonly StaticPicInfo Default = default(StaticPicInfo);
    public bool IsValid
    {
        get { return Id != 0; }
    }
    public uint Id;						        //图片id
    public string assetPath;					//文件名
    public int width;                       	//图片宽
    public int height;                      	//图片高
    public float pivotx;                        //图片动态中心位置
    public float pivoty;
    public byte atarix;                     	//图片碰撞区域起始点
    public byte atariy;                     	//图片碰撞区域终始
    public ushort hit;                      	//判定区域，碰撞处理相关
}

public class ExternalAbManager
{
    const string picInfoPath = "assets/res/staticpicdata/staticpicinfo.bytes";
    public static ResourceManager ResMgr { get; private set; } = null;
    private static Dictionary<uint, StaticPicInfo> dicAllStaticPicInfo = null;

    public static void Init()
    {
        // Only the first call does any work. A missing file leaves the dictionary empty, but Init
        // still counts as done.
        if (dicAllStaticPicInfo != null)		//如果不为null代表已经初始化
        {
            return;
        }

        ResMgr = ResourceManager.Instance;
        dicAllStaticPicInfo = new Dictionary<uint, StaticPicInfo>();			//静态图片文件
        TextAsset picInfoFile = ResMgr.LoadAsset(picInfoPath, typeof(TextAsset)) as TextAsset;			//读取文件数据
        if (picInfoFile != null)			//如果不为空，则读取数据
        {
            onDataLoaded(picInfoFile.bytes);
        }

        // The asset is released right after parsing, since its records now live in the dictionary.
        ResMgr.DisposeAsset(picInfoFile);
    }

    //图片文件解析
    private static void onDataLoaded(byte[] bytes)
    {
        // Layout: an Int32 count, then for each record an id, a length-prefixed path string,
        // width, height, two pivot floats, two bytes and a UInt16. The reads must follow this
        // exact order.
        BinaryReader reader = new BinaryReader(new MemoryStream(bytes));
        int len = reader.ReadInt32();

        for (int i = 0; i < len; i++)
        {
            var pic = new StaticPicInfo();
            pic.Id = reader.ReadUInt32();
            pic.assetPath = reader.ReadString();
            pic.width = reader.ReadInt32();
            pic.height = reader.ReadInt32();
            pic.pivotx = reader.ReadSingle();
            pic.pivoty = reader.ReadSingle();
            pic.atarix = reader.ReadByte();
            pic.atariy = reader.ReadByte();
            pic.hit = reader.ReadUInt16();
            // Backslashes in paths become forward slashes before the record is stored.
            pic.assetPath = pic.assetPath.Replace("\\", "/");
            // Add throws on a duplicate id, which ends the parse at that record.
            dicAllStaticPicInfo.Add(pic.Id, pic);
        }
        reader.Close();
    }
    //获取静态图片文件根据id，用于显示静态图片
    public static StaticPicInfo GetStaticPicInfo(uint picId)
    {
        StaticPicInfo pic;

        if (dicAllStaticPicInfo.TryGetValue(picId, out pic))
        {
            return pic;
        }
        else
            return StaticPicInfo.Default;
    }

    public static string GetStaticPicPath(uint picId)
    {
        StaticPicInfo pic;
        if (dicAllStaticPicInfo.TryGetValue(picId, out pic))
        {
            return pic.assetPath;
        }
        else
            return null;
    }

    /// <summary>
    /// Returns ResMgr's load handle, which can later go to RemoveLoad. For an unknown id it calls
    /// the callback with null and returns 0.
    /// </summary>
    public static int LoadSpriteAsync(uint picId, Action<UnityEngine.Object> onLoadCallBack)
    {
        StaticPicInfo pic;
        if (!dicAllStaticPicInfo.TryGetValue(picId, out pic))
        {
            if (onLoadCallBack != null)
                onLoadCallBack(null);
            return 0;
        }

        return ResMgr.LoadAssetAsync(pic.assetPath, typeof(Sprite), onLoadCallBack);
    }

    public static Sprite LoadSprite(uint picId)
    {
        StaticPicInfo pic;
        if (!dicAllStaticPicInfo.TryGetValue(picId, out pic))
        {
            return null;
        }

        return ResMgr.LoadAsset(pic.assetPath, typeof(Sprite)) as Sprite;
    }

    /// <summary>
    /// For an unknown id the image's loader is set to null instead of loading.
    /// </summary>
    public static void LoadSpriteAsync(Image img, uint picId)
    {
        if (img == null)
            return;
        SpriteLoader loader = SpriteLoader.Get(img.gameObject);
        StaticPicInfo pic;
        if (!dicAllStaticPicInfo.TryGetValue(picId, out pic))
        {
            loader.SetToNull();
            return;
        }
        loader.resMgr = ResMgr;
        loader.LoadSprite(pic.assetPath);
    }

    /// <summary>
    /// This path-based variant skips the table, so it also loads sprites that have no picture id.
    /// </summary>
    public static void LoadSpriteAsync(Image img, string spritePath)
    {
        if (img == null)
            return;

        SpriteLoader loader = SpriteLoader.Get(img.gameObject);
        loader.resMgr = ResMgr;
        loader.LoadSprite(spritePath);
    }

    public static void LoadSpriteAsync(SpriteRenderer renderer, uint picId)
    {
        if (renderer == null)
            return;
        SpriteLoader loader = SpriteLoader.Get(renderer.gameObject);
        StaticPicInfo pic;
        if (!dicAllStaticPicInfo.TryGetValue(picId, out pic))
        {
            loader.SetToNull();
            return;
        }
        loader.resMgr = ResMgr;
        loader.LoadSprite(pic.assetPath);
    }

    public static void DisposeAsset(UnityEngine.Object obj)
    {
        ResMgr.DisposeAsset(obj);
    }

    public static void RemoveLoad(int handle)
    {
        ResMgr.RemoveAssetLoadHandle(handle);
    }



}
