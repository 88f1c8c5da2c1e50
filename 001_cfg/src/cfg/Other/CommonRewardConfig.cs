// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Other
{
/// <summary>
/// Row bean pairing an Id with a list of Award_s entries.
/// </summary>
public sealed class CommonRewardConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads Id first, then a count capped by _buf.Size, then that many Award_s through
    /// DeserializeAward_s. A count of 0 leaves Award as an empty list, not null.
    /// </summary>
    public CommonRewardConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);Award = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); Award.Add(_e);}}
    }

    public static CommonRewardConfig DeserializeCommonRewardConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new CommonRewardConfig(_buf);
    }

    public int Id { get; private set; }
    /// <summary>
    /// The list object is created in the constructor. A caller that edits it changes this row's
    /// contents, even though the setter is private.
    /// </summary>
    public System.Collections.Generic.List<Award_s> Award { get; private set; }

    public const int __ID__ = 225581828;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // The list part is produced by CollectionToString.
        return "{ "
        + "Id:" + Id + ","
        + "Award:" + Bright.Common.StringUtil.CollectionToString(Award) + ","
        + "}";
    }
}

}
