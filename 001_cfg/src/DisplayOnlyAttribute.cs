using UnityEngine;

/// <summary>
/// Marks a serialized field as shown read-only in the inspector.
/// </summary>
public class DisplayOnlyAttribute : PropertyAttribute
{
}
