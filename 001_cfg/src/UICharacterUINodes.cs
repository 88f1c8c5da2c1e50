/*
 * Groups the UI nodes of one character's display and its head-up name, title and badge. Destroy
 * nulls these references on the instance it runs on; other copies of this struct keep theirs.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UI;

public struct UICharacterUINodes
{
    public Com_UICharacterDisplay uiCharacterDisplay;
    public Transform hudRoot;
    public TextMeshProUGUI txtCharacterName;

    public Image imgTitleBg;
    public TextMeshProUGUI txtTitleName;
    public Image imgBadge;

    public Transform namePos;
    public Transform titlePos;
    public void Destroy()
    {
        uiCharacterDisplay = null;
        txtCharacterName = null;
        imgTitleBg = null;
        txtTitleName = null;   
        imgBadge = null;
        namePos = null;
        titlePos = null;
    }
}
