// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Family
{
public sealed class FamilyTrialBossConfig :  Bright.Config.BeanBase 
{
    public FamilyTrialBossConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // The read order is Id, BoosImage, BossName: two ints, then a string. The constructor must
        // follow the serialized layout exactly.
        Id = _buf.ReadInt();
        BoosImage = _buf.ReadInt();
        BossName = _buf.ReadString();
    }

    public static FamilyTrialBossConfig DeserializeFamilyTrialBossConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new FamilyTrialBossConfig(_buf);
    }

    public int Id { get; private set; }
    public int BoosImage { get; private set; }
    public string BossName { get; private set; }

    /// <summary>
    /// Returned by GetTypeId.
    /// </summary>
    public const int __ID__ = -1462349055;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// BossName is a string, but the empty body leaves it untranslated.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// For example, "{ Id:1,BoosImage:10,BossName:X,}".
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "BoosImage:" + BoosImage + ","
        + "BossName:" + BossName + ","
        + "}";
    }
}

}
