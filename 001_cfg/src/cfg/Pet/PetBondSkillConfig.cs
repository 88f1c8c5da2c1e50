// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Pet
{
public sealed class PetBondSkillConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads three ints in the order Id, SkillId, Tribe. The buffer has no field names, so the
    /// order here alone decides which value lands in which property.
    /// </summary>
    public PetBondSkillConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        SkillId = _buf.ReadInt();
        Tribe = _buf.ReadInt();
    }

    public static PetBondSkillConfig DeserializePetBondSkillConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new PetBondSkillConfig(_buf);
    }

    public int Id { get; private set; }
    public int SkillId { get; private set; }
    public int Tribe { get; private set; }

    public const int __ID__ = -474425014;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// Empty, so the row keeps only what the constructor read, and the argument can be null.
    /// </summary>
    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Id 1, SkillId 2 and Tribe 3 give "{ Id:1,SkillId:2,Tribe:3,}".
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "SkillId:" + SkillId + ","
        + "Tribe:" + Tribe + ","
        + "}";
    }
}

}
