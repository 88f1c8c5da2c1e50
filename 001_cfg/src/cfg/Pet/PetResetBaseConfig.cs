/*
 * Holds one record of pet reset settings, built by reading a ByteBuf in a fixed field order.
 * Scalar costs and limits are read as single ints. Each weight, rate or limit table is read as a
 * count followed by that many ints or key/value int pairs. DeserializePetResetBaseConfig only runs
 * the constructor, so the constructor's read order is the record layout. All properties have
 * private setters, and Resolve and TranslateText do nothing, so values stay as read.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;
using Bright.Common;

namespace cfg.Pet
{
/// <summary>
/// 宝可梦洗练配置
/// </summary>
public sealed class PetResetBaseConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Every read advances the same buffer cursor, so these statements must keep the order in which
    /// the data was written. Swapping two of them would make every later field read the wrong
    /// bytes.
    /// </summary>
    public PetResetBaseConfig(ByteBuf _buf) 
    {
        ResetPoint = _buf.ReadInt();
        ResetBpPoint = _buf.ReadInt();
        {int n19 = System.Math.Min(_buf.ReadSize(), _buf.Size);RarePower = new System.Collections.Generic.Dictionary<int, int>(n19*3/2);for(var i19 = 0 ; i19 < n19 ; i19++) { int _k19; _k19 = _buf.ReadInt(); int _v19; _v19 = _buf.ReadInt(); RarePower.Add(_k19, _v19); }}
        {int n20 = System.Math.Min(_buf.ReadSize(), _buf.Size);SkillPower = new System.Collections.Generic.Dictionary<int, int>(n20*3/2);for(var i20 = 0 ; i20 < n20 ; i20++) { int _k20; _k20 = _buf.ReadInt(); int _v20; _v20 = _buf.ReadInt(); SkillPower.Add(_k20, _v20); }}
        // Each dictionary above and below reads a size and caps it at _buf.Size. It presizes to
        // n*3/2 entries (8 entries gives a capacity of 12), then reads n key/value int pairs. A
        // repeated key makes Dictionary.Add throw and stops the whole load.
        MaxLock = _buf.ReadInt();
        {int n22 = System.Math.Min(_buf.ReadSize(), _buf.Size);LockAddTimes = new System.Collections.Generic.List<int>(n22);for(var i22 = 0 ; i22 < n22 ; i22++) { int _e22;  _e22 = _buf.ReadInt();  LockAddTimes.Add(_e22);}}
        {int n23 = System.Math.Min(_buf.ReadSize(), _buf.Size);LockOpen = new System.Collections.Generic.List<int>(n23);for(var i23 = 0 ; i23 < n23 ; i23++) { int _e23;  _e23 = _buf.ReadInt();  LockOpen.Add(_e23);}}
        {int n24 = System.Math.Min(_buf.ReadSize(), _buf.Size);Luck = new System.Collections.Generic.List<int>(n24);for(var i24 = 0 ; i24 < n24 ; i24++) { int _e24;  _e24 = _buf.ReadInt();  Luck.Add(_e24);}}
        {int n25 = System.Math.Min(_buf.ReadSize(), _buf.Size);ProtectTimes = new System.Collections.Generic.Dictionary<int, int>(n25*3/2);for(var i25 = 0 ; i25 < n25 ; i25++) { int _k25; _k25 = _buf.ReadInt(); int _v25; _v25 = _buf.ReadInt(); ProtectTimes.Add(_k25, _v25); }}
        {int n26 = System.Math.Min(_buf.ReadSize(), _buf.Size);MutationRareMin = new System.Collections.Generic.Dictionary<int, int>(n26*3/2);for(var i26 = 0 ; i26 < n26 ; i26++) { int _k26; _k26 = _buf.ReadInt(); int _v26; _v26 = _buf.ReadInt(); MutationRareMin.Add(_k26, _v26); }}
        {int n27 = System.Math.Min(_buf.ReadSize(), _buf.Size);MutationRareMax = new System.Collections.Generic.Dictionary<int, int>(n27*3/2);for(var i27 = 0 ; i27 < n27 ; i27++) { int _k27; _k27 = _buf.ReadInt(); int _v27; _v27 = _buf.ReadInt(); MutationRareMax.Add(_k27, _v27); }}
        // MutationLevel and MutationMustItem sit between the MutationRareMax and MutationRareRate
        // maps in the stream, so they are read at this point and not grouped with the other
        // scalars.
        MutationLevel = _buf.ReadInt();
        MutationMustItem = _buf.ReadInt();
        {int n29 = System.Math.Min(_buf.ReadSize(), _buf.Size);MutationRareRate = new System.Collections.Generic.Dictionary<int, int>(n29*3/2);for(var i29 = 0 ; i29 < n29 ; i29++) { int _k29; _k29 = _buf.ReadInt(); int _v29; _v29 = _buf.ReadInt(); MutationRareRate.Add(_k29, _v29); }}
        // MutationItem is the last field, so the cursor is left just past this record for the
        // caller's next read.
        MutationItem = _buf.ReadInt();
    }

    /// <summary>
    /// Static factory form of the constructor, so any change to how fields are read belongs in the
    /// constructor.
    /// </summary>
    public static PetResetBaseConfig DeserializePetResetBaseConfig(ByteBuf _buf)
    {
        return new Pet.PetResetBaseConfig(_buf);
    }

    /// <summary>
    ///  洗练基础消耗
    /// </summary>
    public int ResetPoint { get; private set; }
    /// <summary>
    ///  黑暗洗练基础消耗
    /// </summary>
    public int ResetBpPoint { get; private set; }
    /// <summary>
    ///  稀有度权重
    /// </summary>
    public System.Collections.Generic.Dictionary<int,int> RarePower { get; private set; }
    /// <summary>
    ///  技能数量威权
    /// </summary>
    public System.Collections.Generic.Dictionary<int,int> SkillPower { get; private set; }
    /// <summary>
    ///  最大锁定出现次数
    /// </summary>
    public int MaxLock { get; private set; }
    /// <summary>
    ///  每第几次锁定增加成功率
    /// </summary>
    public System.Collections.Generic.List<int> LockAddTimes { get; private set; }
    /// <summary>
    ///  锁定增加成功率的百分比
    /// </summary>
    public System.Collections.Generic.List<int> LockOpen { get; private set; }
    /// <summary>
    ///  稀有度增加的成功率的概率
    /// </summary>
    public System.Collections.Generic.List<int> Luck { get; private set; }
    /// <summary>
    ///  保护需要的代币对应的最大连续洗练成功次数
    /// </summary>
    public System.Collections.Generic.Dictionary<int,int> ProtectTimes { get; private set; }
    /// <summary>
    /// 蜕变根据宝可梦初始品质对应蜕变后稀有度下限随机
    /// </summary>
    public System.Collections.Generic.Dictionary<int,int> MutationRareMin { get; private set; }
    /// <summary>
    ///  上限
    /// </summary>
    public System.Collections.Generic.Dictionary<int,int> MutationRareMax { get; private set; }
    /// <summary>
    ///  蜕变必出等级
    /// </summary>
    public int MutationLevel { get; private set; }
    /// <summary>
    ///  蜕变必出物品
    /// </summary>
    public int MutationMustItem { get; private set; }
    /// <summary>
    /// 蜕变随机稀有度概率
    /// </summary>
    public System.Collections.Generic.Dictionary<int,int> MutationRareRate { get; private set; }
    /// <summary>
    ///  蜕变随机物品数量
    /// </summary>
    public int MutationItem { get; private set; }
   
    /// <summary>
    /// GetTypeId returns this constant, so every instance of this class reports the same id.
    /// </summary>
    public const int __ID__ = 396597874;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// Empty, so the loaded values are kept exactly as read and the _tables argument is ignored.
    /// </summary>
    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// Empty, since the record has no string fields for the translator to rewrite.
    /// </summary>
    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // Prints the fields in declaration order and renders every collection through
        // StringUtil.CollectionToString. Each entry, including the last, is followed by a comma
        // before the closing brace.
        return "{ "
        + "ResetPoint:" + ResetPoint + ","
        + "ResetBpPoint:" + ResetBpPoint + ","
        + "RarePower:" + Bright.Common.StringUtil.CollectionToString(RarePower) + ","
        + "SkillPower:" + Bright.Common.StringUtil.CollectionToString(SkillPower) + ","
        + "MaxLock:" + MaxLock + ","
        + "LockAddTimes:" + Bright.Common.StringUtil.CollectionToString(LockAddTimes) + ","
        + "LockOpen:" + Bright.Common.StringUtil.CollectionToString(LockOpen) + ","
        + "Luck:" + Bright.Common.StringUtil.CollectionToString(Luck) + ","
        + "ProtectTimes:" + Bright.Common.StringUtil.CollectionToString(ProtectTimes) + ","
        + "MutationRareMin:" + Bright.Common.StringUtil.CollectionToString(MutationRareMin) + ","
        + "MutationRareMax:" + Bright.Common.StringUtil.CollectionToString(MutationRareMax) + ","
        + "MutationLevel:" + MutationLevel + ","
        + "MutationMustItem:" + MutationMustItem + ","
        + "MutationRareRate:" + Bright.Common.StringUtil.CollectionToString(MutationRareRate) + ","
        + "MutationItem:" + MutationItem + ","
        + "}";
    }
}
}
