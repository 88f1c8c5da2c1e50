using UnityEngine;

/// <summary>
/// Outline of a text: its colour, applied by Refresh. Nothing is drawn here.
/// </summary>
public class TMP_Outline : MonoBehaviour
{
    public Color effectColor = Color.black;

    public void Refresh()
    {
    }
}
