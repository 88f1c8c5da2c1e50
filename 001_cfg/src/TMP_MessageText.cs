using System;
using Hotfix.Core;
using TMPro;

/// <summary>
/// A chat text whose links report clicks: onLinkClicked with the link, then onHrefAfterClick.
/// </summary>
public class TMP_MessageText : TextMeshProUGUI
{
    public MEvent<TMP_LinkInfo> onLinkClicked = MEvent<TMP_LinkInfo>.Create();

    public event Action onHrefAfterClick;
}
