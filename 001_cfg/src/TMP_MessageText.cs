using System;
using Hotfix.Core;
using TMPro;
using UnityEngine.EventSystems;

/// <summary>
/// A chat text whose links report clicks: onLinkClicked with the link, then onHrefAfterClick.
/// </summary>
public class TMP_MessageText : TextMeshProUGUI, IPointerClickHandler
{
    public MEvent<TMP_LinkInfo> onLinkClicked = MEvent<TMP_LinkInfo>.Create();

    public event Action onHrefAfterClick;

    /// <summary>
    /// A click on a link reports it; a click elsewhere on the text does nothing.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        int index = TMP_TextUtilities.FindIntersectingLink(this, eventData.position, null);
        if (index < 0)
        {
            return;
        }
        onLinkClicked.Dispatch(textInfo.linkInfo[index]);
        onHrefAfterClick?.Invoke();
    }
}
