/*
 * Holds inclusive avatar-ID ranges, each paired with a mask sprite and an outline sprite, and
 * applies them when an avatar is drawn. DrawAvatarMask records the image's current sprite and asks
 * the resource manager to load the head icon. Only if the image had no sprite before, or loading
 * replaced it, does it pick the first range containing the ID.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "AvatarMaskConfig", menuName = "Config/UI/AvatarMaskConfig")]
public class AvatarMaskConfig : ScriptableObject
{
    // 头像遮罩列表
    public AvatarMask[] avatarMaskList;

    [Serializable]
    public struct AvatarMask
    {
        /// <summary>
        /// 图标最小ID
        /// </summary>
        public int minID;

        /// <summary>
        /// 图片最大ID
        /// </summary>
        public int maxID;

        /// <summary>
        /// 遮罩
        /// </summary>
        public Sprite mask;

        /// <summary>
        /// 外框
        /// </summary>
        public Sprite outline;
    }

    /// <summary>
    /// 绘制头像和遮罩
    /// </summary>
    /// <param name="avatarImage">头像Image</param>
    /// <param name="avatarID">头像ID</param>
    /// <param name="mask">遮罩</param>
    /// <param name="outline">外框</param>
    public void DrawAvatarMask(Image avatarImage, uint avatarID, Image mask,Image outline)
    {
        Sprite _sprite = avatarImage.sprite;

        // 加载图像
        Manager<ResourceManagerHotfix>.Instance.SetPlayerHeadIcon(avatarImage, avatarID);

        // The mask is picked only when the load replaced the sprite or none existed before, so
        // redrawing an unchanged avatar keeps the current mask and outline.
        if(_sprite == null || avatarImage.sprite != _sprite)
        {
            for (int i = 0; i < avatarMaskList.Length; i++)
            {
                // Both bounds are inclusive and the first matching entry wins; with minID 100 and
                // maxID 199, ID 150 matches.
                if(avatarID >= avatarMaskList[i].minID && avatarID <= avatarMaskList[i].maxID)
                {
                    mask.sprite = avatarMaskList[i].mask;
                    outline.sprite = avatarMaskList[i].outline;
                    break;
                }
            }

            // 找不到头像id时设置为false
            if (mask.sprite == null)
            {
                mask.enabled = false;
                outline.enabled = false;
            }
        }
    }
}
