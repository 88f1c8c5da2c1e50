/*
 * Reads one tech row from a binary buffer; TbTechConfig keys these rows by ID and Level. The row
 * holds scalar ints, a bool, three enum-typed values and two length-prefixed int lists. Nothing is
 * linked or translated afterwards, because Resolve and TranslateText are empty.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;
using Bright.Common;


namespace cfg.Skill
{
public sealed class TechConfig : Bright.Config.BeanBase 
{
    public const int __ID__ = -1113427595;
    public override int GetTypeId() => __ID__;

    public TechConfig(ByteBuf _buf) 
    {
        ID = _buf.ReadInt();
        Level = _buf.ReadInt();
        // Read as a bool, even though its doc speaks of 0 and 1.
        CheckWeapon = _buf.ReadBool();
        // Cast from a raw int. C# allows values with no matching enum member, so Action,
        // PrevEffect and SkillFunc may hold unnamed values.
        Action = (SKILLACTION_CONFIG)_buf.ReadInt();
        PrevEffectNo = _buf.ReadInt();
        PrevEffect = (PREVEFFECT_CONFIG)_buf.ReadInt();
        // The next statement reads SkillEffectNos: a count, capped at _buf.Size, then that many
        // ints. A count of 4 with Size 100 reads 4 ints, while a count of 1000 reads only 100.
        ShineColor = _buf.ReadInt();
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);SkillEffectNos = new System.Collections.Generic.List<int>(n);for(var i = 0 ; i < n ; i++) { int _e;  _e = _buf.ReadInt(); SkillEffectNos.Add(_e);}}
        // SkillFunc sits between the two lists. HitEffect, read after it, uses the same capped
        // count as SkillEffectNos.
        SkillFunc = (SKILLFUNC_CONFIG)_buf.ReadInt();
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);HitEffect = new System.Collections.Generic.List<int>(n);for(var i = 0 ; i < n ; i++) { int _e;  _e = _buf.ReadInt(); HitEffect.Add(_e);}}
        Buff = _buf.ReadInt();
    }

    public static TechConfig DeserializeTechConfig(ByteBuf _buf)
    {
        return new TechConfig(_buf);
    }

    public int ID { get; private set; }
    public int Level { get; private set; }
    /// <summary>
    /// 技能使用检查武器类型（0：不检查，1：检查）
    /// </summary>
    public bool CheckWeapon { get; private set; }
    public SKILLACTION_CONFIG Action { get; private set; }
    /// <summary>
    /// 施放特效
    /// </summary>
    public int PrevEffectNo { get; private set; }
    public PREVEFFECT_CONFIG PrevEffect { get; private set; }
    /// <summary>
    /// 闪光的颜色
    /// </summary>
    public int ShineColor { get; private set; }
    /// <summary>
    /// 技能效果
    /// </summary>
    public System.Collections.Generic.List<int> SkillEffectNos { get; private set; }
    public SKILLFUNC_CONFIG SkillFunc { get; private set; }
    public System.Collections.Generic.List<int> HitEffect { get; private set; }
    public int Buff { get; private set; }

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // Lists go through CollectionToString, so ToString shows their contents rather than the
        // List type name.
        return "{ "
        + "ID" + ":" + ID + ","
        + "Level" + ":" + Level + ","
        + "CheckWeapon" + ":" + CheckWeapon + ","
        + "Action"+ ":" + Action + ","
        + "PrevEffectNo" + ":" + PrevEffectNo + ","
        + "PrevEffect"+ ":" + PrevEffect + ","
        + "ShineColor" + ":" + ShineColor + ","
        + "SkillEffectNos" + ":" + Bright.Common.StringUtil.CollectionToString(SkillEffectNos) + ","
        + "SkillFunc"+ ":" + SkillFunc + ","
        + "HitEffect" + ":" + Bright.Common.StringUtil.CollectionToString(HitEffect) + ","
        + "Buff" + ":" + Buff + ","
        + "}";
    }
}

}
