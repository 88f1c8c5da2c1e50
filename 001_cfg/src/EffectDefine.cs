/// <summary>
/// Combat effect name strings; being const, each value is compiled into the code that reads it, so
/// changing one means rebuilding those callers.
/// </summary>
public static class EffectDefine
{
    public const string EFFECT_HIT             = "HitEffect";
    public const string EFFECT_CRITICAL        = "CriticalEffect";
    public const string EFFECT_CLEAN           = "CleanEffect";
    public const string EFFECT_REBIRTH         = "RebirthEffect";
    public const string EFFECT_KO              = "KOEffect";
    public const string EFFECT_COMBO           = "ComboEffect";
    public const string EFFECT_DEAD            = "DeathEffect";
}
