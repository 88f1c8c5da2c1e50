/*
 * Holds one row of the pet type counter table: an int Id, a name string and four int restraint
 * group ids. The constructor reads them in order from a ByteBuf, and
 * DeserializeRaceRelationshipConfig wraps that constructor.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;
using Bright.Common;

namespace cfg.Pet
{
/// <summary>
/// 宝可梦属性克制表
/// </summary>
public sealed class RaceRelationshipConfig :  Bright.Config.BeanBase 
{
    public RaceRelationshipConfig(ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        // SelfName is the only string field and is read between the Id and the four group ids.
        // TranslateText still leaves it unchanged.
        SelfName = _buf.ReadString();
        FullRestraint = _buf.ReadInt();
        HalfRestraint = _buf.ReadInt();
        BeFullRestraint = _buf.ReadInt();
        BeHalfRestraint = _buf.ReadInt();
    }

    public static RaceRelationshipConfig DeserializeRaceRelationshipConfig(ByteBuf _buf)
    {
        return new Pet.RaceRelationshipConfig(_buf);
    }

    public int Id { get; private set; }
    public string SelfName { get; private set; }
    /// <summary>
    ///  克制1.5倍属性id组
    /// </summary>
    public int FullRestraint { get; private set; }
    /// <summary>
    ///  克制1.2倍属性id组
    /// </summary>
    public int HalfRestraint { get; private set; }
    /// <summary>
    ///  被克制0.6倍属性id组
    /// </summary>
    public int BeFullRestraint { get; private set; }
    /// <summary>
    ///  被克制0.8倍属性id组
    /// </summary>
    public int BeHalfRestraint { get; private set; }
   
    public const int __ID__ = -2102854086;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// Empty, so the four restraint values stay plain int ids and are never looked up in _tables.
    /// </summary>
    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // SelfName is concatenated as it is, so a null name prints as nothing after its colon.
        return "{ "
        + "Id:" + Id + ","
        + "SelfName:" + SelfName + ","
        + "FullRestraint:" + FullRestraint + ","
        + "HalfRestraint:" + HalfRestraint + ","
        + "BeFullRestraint:" + BeFullRestraint + ","
        + "BeHalfRestraint:" + BeHalfRestraint + ","
        + "}";
    }
}
}
