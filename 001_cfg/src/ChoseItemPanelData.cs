using UnityEngine;

/// <summary>
/// Arguments of ChoseItemPanel.Open: the server's item list, the title and where the window sits.
/// </summary>
public class ChoseItemPanelData
{
    public Proto_SC_ItemList info;
    public string title;
    public Vector2 position;
    public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
    public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
    public Vector2 pivot = new Vector2(0.5f, 0.5f);
}
