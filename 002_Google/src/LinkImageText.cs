using System;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// 超链接文本: a text whose &lt;link=...&gt; tags are clickable. A click reports the text's first
/// link (onHrefClick), then onHrefAfterClick.
/// </summary>
public class LinkImageText : TextMeshProUGUI, IPointerClickHandler
{
    public class HrefClickEvent : UnityEvent<string>
    {
    }

    public class HrefAfterClickEvent : UnityEvent
    {
    }

    private static readonly Regex m_LinkRegex = new Regex("<link=\"?([^\">]*)\"?>");

    /// <summary>
    /// 图文混排时按名字加载精灵.
    /// </summary>
    public static Func<string, Sprite> funLoadSprite;

    public HrefClickEvent onHrefClick = new HrefClickEvent();
    public HrefAfterClickEvent onHrefAfterClick = new HrefAfterClickEvent();

    /// <summary>
    /// 文本末尾标记.
    /// </summary>
    public bool intEndFlag;

    public void OnPointerClick(PointerEventData eventData)
    {
        Match match = m_LinkRegex.Match(text ?? string.Empty);
        if (match.Success)
        {
            onHrefClick.Invoke(match.Groups[1].Value);
            onHrefAfterClick.Invoke();
        }
    }
}
