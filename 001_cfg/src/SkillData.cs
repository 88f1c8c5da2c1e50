using UnityEngine;

/// <summary>
/// What the skill tooltip (SkillPanel) shows: icon, name, level, memo and MP cost, and where it is
/// placed (anchors and pivot of its main frame, position relative to them).
/// </summary>
public class SkillData
{
    public string name = "";
    public string memo = "";
    public int icon;
    public int level;
    public int mp;
    public Vector2 anchoredPosition;
    public Vector2 anchorMin;
    public Vector2 anchorMax;
    public Vector2 Pivot;
}
