/*
 * Processer that runs GroupManager.Init on init and GroupManager.Destroy on destroy, calling the
 * base hook first on init and last on destroy.
 */
using Hotfix.Core;
using UnityEngine;

/// <summary>
/// UI处理器类
/// 负责处理网络消息
/// </summary>
public class UIProcesser : ProcesserBase
{
    public UIProcesser(GameManagerHotfix gameManagerHotfix) : base(gameManagerHotfix)
    {
    }

    public override void OnInit()
    {
        base.OnInit();
        GroupManager.Init();
    }

    public override void OnDestroy()
    {
        GroupManager.Destroy();
        base.OnDestroy();
    }
}
