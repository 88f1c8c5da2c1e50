using UnityEngine;

/// <summary>
/// A visual effect placed in the world: shown while spawned; with autoDespawn it goes back to
/// EffectFactory by itself once it has played, otherwise its owner despawns it.
/// </summary>
public abstract class EffectEntityBase : MonoBehaviour
{
    public bool isSpawned { get; private set; }

    public bool autoDespawn { get; protected set; } = true;

    public virtual void OnSpawned()
    {
        isSpawned = true;
    }

    public virtual void OnDespawned()
    {
        isSpawned = false;
    }

    /// <summary>
    /// Ends the effect.
    /// </summary>
    public abstract void Stop();

    public void Despawn()
    {
        EffectFactory.Despawn(this);
    }
}
