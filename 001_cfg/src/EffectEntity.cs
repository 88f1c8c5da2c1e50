using System;
using UnityEngine;

/// <summary>
/// An animated effect: plays an animation id on its own sprite, once or in a loop, at a speed
/// (times the global time scale). A single run calls OnCompleted and, with auto despawn, hides the
/// effect. Setters return the effect so they chain.
/// </summary>
public class EffectEntity : EffectEntityBase
{
    private AnimatorBaseEntity m_Anim;
    private uint m_AnimationDataID;
    private bool m_Loop;
    private bool m_AutoPlay = true;
    private float m_Speed = 1f;
    private float m_GlobalTimeScale = 1f;
    private Action<EffectEntity> m_OnCompleted;

    /// <summary>
    /// The animator is made on first use, so OnStopped is subscribed only once per instance.
    /// </summary>
    private AnimatorBaseEntity Anim
    {
        get
        {
            if (m_Anim == null)
            {
                m_Anim = new AnimatorBaseEntity(gameObject);
                m_Anim.Animator.OnStopped += OnAnimStopped;
            }
            return m_Anim;
        }
    }

    /// <summary>
    /// Per-use state is reset for a reused effect. m_GlobalTimeScale and m_AnimationDataID are not
    /// reset, so they carry over from the last use.
    /// </summary>
    public override void OnSpawned()
    {
        base.OnSpawned();
        m_OnCompleted = null;
        m_Speed = 1f;
        m_Loop = false;
        autoDespawn = true;
        m_AutoPlay = true;
    }

    public EffectEntity SetAnimationDataID(uint animationDataID)
    {
        m_AnimationDataID = animationDataID;
        Anim.Animator.ResetData();
        Anim.Animator.SetAnimId(animationDataID);
        if (m_AutoPlay)
        {
            Play();
        }
        return this;
    }

    public EffectEntity SetAnimationDataID(int animationDataID)
    {
        return SetAnimationDataID((uint)animationDataID);
    }

    public EffectEntity SetLoop(bool loop)
    {
        m_Loop = loop;
        Anim.Animator.IsLoop = loop;
        return this;
    }

    public EffectEntity SetAutoDespawn(bool despawn)
    {
        autoDespawn = despawn;
        return this;
    }

    /// <summary>
    /// Playback starts only if an animation id has been set (id 0 counts as none) and nothing is
    /// playing yet.
    /// </summary>
    public EffectEntity SetAutoPlay(bool autoPlay)
    {
        m_AutoPlay = autoPlay;
        if (autoPlay && m_AnimationDataID != 0 && !Anim.Animator.IsPlaying)
        {
            Play();
        }
        return this;
    }

    public EffectEntity SetSpeed(float speed)
    {
        m_Speed = speed;
        // The result is speed times the global scale. For example, 2 × 0.5 plays at 1.
        Anim.Animator.PlaySpeed = m_Speed * m_GlobalTimeScale;
        return this;
    }

    public EffectEntity SetGlobalTimeScale(float timeScale)
    {
        m_GlobalTimeScale = timeScale;
        Anim.Animator.PlaySpeed = m_Speed * m_GlobalTimeScale;
        return this;
    }

    public EffectEntity SetAlpha(float alpha)
    {
        Anim.renderSys.SetAlpha(alpha);
        return this;
    }

    public EffectEntity OnCompleted(Action<EffectEntity> onCompleted)
    {
        m_OnCompleted = onCompleted;
        return this;
    }

    public void Play()
    {
        // restart is true, so every Play starts the animation over.
        Anim.Animator.Play(ActionType.IDLE, Direction.Down, m_Loop, true);
    }

    /// <summary>
    /// Stops the animation and ends the effect as if it had played out.
    /// </summary>
    public override void Stop()
    {
        if (m_Anim == null)
        {
            return;
        }
        // While playing, Stop goes through OnStopped to OnAnimStopped and then Complete. Either
        // branch therefore completes once.
        if (m_Anim.Animator.IsPlaying)
        {
            m_Anim.Animator.Stop();
        }
        else
        {
            Complete();
        }
    }

    private void OnAnimStopped()
    {
        Complete();
    }

    private void Complete()
    {
        // The field is cleared before the call, so the callback runs at most once, and a callback
        // that sets a new one through OnCompleted keeps it.
        Action<EffectEntity> onCompleted = m_OnCompleted;
        m_OnCompleted = null;
        onCompleted?.Invoke(this);
        // The isSpawned check keeps an effect that is already despawned from being despawned
        // again.
        if (autoDespawn && isSpawned)
        {
            Despawn();
        }
    }

    private void Update()
    {
        // Before first use m_Anim is null and nothing is ticked.
        m_Anim?.Animator.Update(Time.deltaTime);
    }

    private void OnDestroy()
    {
        m_Anim?.Destroy();
        m_Anim = null;
        m_OnCompleted = null;
    }
}
