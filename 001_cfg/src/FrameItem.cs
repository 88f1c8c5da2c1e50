using UnityEngine;

/// <summary>
/// Frame decoration of a battle label (BattleUnitUI.FrameItem); the label only holds it.
/// </summary>
public class FrameItem : MonoBehaviour
{
}
