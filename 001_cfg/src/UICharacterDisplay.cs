using System;
using UnityEngine;

/// <summary>
/// A layered character drawn in a UI widget (Com_UICharacterDisplay): the character display of
/// the map on the widget's image, playing by the frame on its own.
/// </summary>
public class UICharacterDisplay : CharacterDisplaySystem
{
    private MEventHandle m_UpdateHandle;

    protected UICharacterDisplay()
    {
    }

    /// <summary>
    /// Makes the display on the widget's image; syncLoad loads the art at once. owner is the entity
    /// it belongs to, if any.
    /// </summary>
    public static UICharacterDisplay Create(Com_UICharacterDisplay display, bool syncLoad = false, ECSEntity owner = null)
    {
        UICharacterDisplay sys = new UICharacterDisplay();
        sys.syncLoadAtlas = syncLoad;
        sys.init(display.m_Img_Character.gameObject);
        (owner ?? new ECSEntity()).AddSystem(sys);
        sys.m_UpdateHandle = SingletonExt<EventCenter>.Instance.UpdateBeat.Add(sys.OnUpdateBeat);
        return sys;
    }

    public void SetAccessory(int animId)
    {
        SetAccessory((uint)Math.Max(0, animId));
    }

    private void OnUpdateBeat()
    {
        Update(Time.deltaTime);
    }

    protected override void OnDestroy()
    {
        m_UpdateHandle?.Destroy();
        m_UpdateHandle = null;
        base.OnDestroy();
    }
}
