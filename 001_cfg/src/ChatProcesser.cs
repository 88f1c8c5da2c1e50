/*
 * Chat processer that only passes GameManagerHotfix to ProcesserBase, which registers it.
 */
using Hotfix.Core;
using UniRx;
using UnityEngine;

/// <summary>
/// 聊天处理器
/// </summary>
public class ChatProcesser : ProcesserBase
{
    public ChatProcesser(GameManagerHotfix gameManagerHotfix) : base(gameManagerHotfix)
    {

    }
}
