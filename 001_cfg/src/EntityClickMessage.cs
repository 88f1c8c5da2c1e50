using UnityEngine;

/// <summary>
/// An in-process message (UniRx MessageBroker): the map location the player tapped.
/// </summary>
public class EntityClickMessage
{
    public Vector2Int body;
}
