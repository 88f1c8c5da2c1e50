using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's toggle: the labels for the on and off looks (Txt_Name, Txt_UnName), a red dot and a
/// free int tag (SignInt).
/// </summary>
public class CustomToggle : Toggle
{
    public int SignInt;

    private TextMeshProUGUI m_TxtName;
    private TextMeshProUGUI m_TxtUnName;

    /// <summary>
    /// Setting the value it already has still raises onValueChanged: the panels set IsOn to refresh
    /// the page that the toggle shows.
    /// </summary>
    public bool IsOn
    {
        get { return isOn; }
        set
        {
            if (isOn == value)
            {
                onValueChanged.Invoke(value);
            }
            else
            {
                isOn = value;
            }
        }
    }

    /// <summary>
    /// The label of the on look: the text object named Txt_Name below the toggle.
    /// </summary>
    public TextMeshProUGUI Txt_Name
    {
        get
        {
            if (m_TxtName == null)
            {
                m_TxtName = FindText("Txt_Name");
            }
            return m_TxtName;
        }
    }

    public TextMeshProUGUI Txt_UnName
    {
        get
        {
            if (m_TxtUnName == null)
            {
                m_TxtUnName = FindText("Txt_UnName");
            }
            return m_TxtUnName;
        }
    }

    /// <summary>
    /// Shows or hides the object named RedDot below the toggle.
    /// </summary>
    public void SetRedDot(bool show)
    {
        foreach (Transform t in GetComponentsInChildren<Transform>(true))
        {
            if (t.name == "RedDot")
            {
                t.gameObject.SetActive(show);
            }
        }
    }

    private TextMeshProUGUI FindText(string name)
    {
        foreach (TextMeshProUGUI text in GetComponentsInChildren<TextMeshProUGUI>(true))
        {
            if (text.name == name)
            {
                return text;
            }
        }
        return null;
    }
}
