/*
 * Holds one pet reset rate row: an int Id followed by a list of ints. The constructor reads them
 * from a ByteBuf, and DeserializePetResetRateConfig wraps that constructor.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;
using Bright.Common;

namespace cfg.Pet
{
/// <summary>
/// 宝可梦洗练概率
/// </summary>
public sealed class PetResetRateConfig :  Bright.Config.BeanBase 
{
    public PetResetRateConfig(ByteBuf _buf) 
    {
        // Rate is read as a size, capped at _buf.Size, followed by that many ints kept in stream
        // order. A size of 0 gives an empty list rather than null.
        Id = _buf.ReadInt();
        {int n25 = System.Math.Min(_buf.ReadSize(), _buf.Size);Rate = new System.Collections.Generic.List<int>(n25);for(var i25 = 0 ; i25 < n25 ; i25++) { int _e25;  _e25 = _buf.ReadInt();  Rate.Add(_e25);}}
    }

    public static PetResetRateConfig DeserializePetResetRateConfig(ByteBuf _buf)
    {
        return new Pet.PetResetRateConfig(_buf);
    }

    public int Id { get; private set; }
    /// <summary>
    /// Rate has no fixed length here, so code that indexes into it has to check Count first.
    /// </summary>
    public System.Collections.Generic.List<int> Rate { get; private set; }
   
    public const int __ID__ = -1004807871;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "Rate:" + Bright.Common.StringUtil.CollectionToString(Rate) + ","
        + "}";
    }
}
}
