using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The state marks shown over a character (leader, in battle, watching, injured, talking...). Each
/// type has a value: 0 or more shows the mark (an animated effect when the value is an animation
/// id), a negative value clears it. Marks are drawn only while effects are switched on in the
/// settings; they sit over the character's head.
/// </summary>
public class CharacterEffectManager : MonoBehaviour
{
    private readonly Dictionary<CharacterEffectType, int> m_States = new Dictionary<CharacterEffectType, int>();
    private readonly Dictionary<CharacterEffectType, EffectEntity> m_Effects = new Dictionary<CharacterEffectType, EffectEntity>();

    /// <summary>
    /// Sets the mark of type; args are kept for the types that read them.
    /// </summary>
    public void DoEffect(CharacterEffectType type, int effect = 0, int arg0 = 0, int arg1 = 0)
    {
        if (effect < 0)
        {
            m_States.Remove(type);
        }
        else
        {
            m_States[type] = effect;
        }
        RefreshEffect(type);
    }

    public bool HasEffect(CharacterEffectType type)
    {
        return m_States.ContainsKey(type);
    }

    /// <summary>
    /// Shows or hides every mark after the effect setting changed.
    /// </summary>
    public void RefreshEffectSwitch()
    {
        foreach (CharacterEffectType type in new List<CharacterEffectType>(m_States.Keys))
        {
            RefreshEffect(type);
        }
    }

    /// <summary>
    /// Puts the marks over the head of the character as it is now.
    /// </summary>
    public void RefreshPosition()
    {
        CharacterEntity owner = GetComponentInParent<CharacterEntity>();
        int height = owner != null && owner.DisplaySys != null ? owner.DisplaySys.GetHeight() : 0;
        transform.localPosition = new Vector3(0, height * 0.01f, transform.localPosition.z);
    }

    /// <summary>
    /// Hides the marks; they keep their state and show again on the next refresh.
    /// </summary>
    public void HideAllEffect()
    {
        foreach (EffectEntity effect in m_Effects.Values)
        {
            if (effect != null)
            {
                effect.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Clears every mark.
    /// </summary>
    public void ClearEffect()
    {
        m_States.Clear();
        HideAllEffect();
    }

    private void RefreshEffect(CharacterEffectType type)
    {
        int value;
        bool show = m_States.TryGetValue(type, out value) && GameConfig.systemConfig.effectSwitch;
        EffectEntity effect;
        m_Effects.TryGetValue(type, out effect);
        if (!show)
        {
            if (effect != null)
            {
                effect.gameObject.SetActive(false);
            }
            return;
        }
        if (effect == null)
        {
            GameObject go = new GameObject(type.ToString());
            go.transform.SetParent(transform, false);
            effect = go.AddComponent<EffectEntity>();
            m_Effects[type] = effect;
        }
        effect.gameObject.SetActive(true);
        effect.OnSpawned();
        effect.SetAutoDespawn(false).SetLoop(true);
        if (GraphicsDefine.CheckIsAnimator((uint)value))
        {
            effect.SetAnimationDataID((uint)value);
        }
    }
}
