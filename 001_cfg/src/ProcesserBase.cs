/*
 * Base for processers: construction stores the GameManagerHotfix and registers the instance with
 * it; OnInit and OnDestroy are empty overridable hooks.
 */
using UnityEngine;

/// <summary>
/// 处理器基类
/// </summary>
public abstract class ProcesserBase
{
    protected GameManagerHotfix MGameManagerHotfix;
    public ProcesserBase(GameManagerHotfix gameManagerHotfix)
    {
        MGameManagerHotfix = gameManagerHotfix;
        gameManagerHotfix.RegisterProcesser(this);
    }

    public virtual void OnInit()
    {
    }

    public virtual void OnDestroy()
    {
    }
}
