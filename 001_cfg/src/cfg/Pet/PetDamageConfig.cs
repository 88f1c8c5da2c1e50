// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Pet
{
public sealed class PetDamageConfig :  Bright.Config.BeanBase 
{
    public PetDamageConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // Reads Id, then two int lists back to back, DamageRate before DefenceRate. Each list is a
        // count followed by that many ints, with the count capped at _buf.Size. The second count
        // is read right after the last int of the first list, so counts 2 and 3 consume six ints
        // plus two sizes.
        Id = _buf.ReadInt();
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);DamageRate = new System.Collections.Generic.List<int>(n);for(var i = 0 ; i < n ; i++) { int _e;  _e = _buf.ReadInt(); DamageRate.Add(_e);}}
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);DefenceRate = new System.Collections.Generic.List<int>(n);for(var i = 0 ; i < n ; i++) { int _e;  _e = _buf.ReadInt(); DefenceRate.Add(_e);}}
    }

    public static PetDamageConfig DeserializePetDamageConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new PetDamageConfig(_buf);
    }

    public int Id { get; private set; }
    /// <summary>
    /// Holds the values in read order; it is empty when the count is zero.
    /// </summary>
    public System.Collections.Generic.List<int> DamageRate { get; private set; }
    /// <summary>
    /// Read after DamageRate, so its values depend on DamageRate's count having consumed exactly
    /// its own ints.
    /// </summary>
    public System.Collections.Generic.List<int> DefenceRate { get; private set; }

    public const int __ID__ = -241199433;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Both lists go through StringUtil.CollectionToString, and each is followed by a comma.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "DamageRate:" + Bright.Common.StringUtil.CollectionToString(DamageRate) + ","
        + "DefenceRate:" + Bright.Common.StringUtil.CollectionToString(DefenceRate) + ","
        + "}";
    }
}

}
