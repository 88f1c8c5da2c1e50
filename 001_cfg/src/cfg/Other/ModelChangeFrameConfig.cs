// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Other
{
/// <summary>
/// Row bean with no Id, only two Award_s lists, CostMJ and CostMB.
/// </summary>
public sealed class ModelChangeFrameConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads CostMJ's count and elements first, then CostMB's. Each count is capped by _buf.Size.
    /// If CostMJ's count is 2, two Award_s are read before CostMB's count is taken. A count of 0
    /// gives an empty list.
    /// </summary>
    public ModelChangeFrameConfig(Bright.Serialization.ByteBuf _buf) 
    {
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);CostMJ = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); CostMJ.Add(_e);}}
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);CostMB = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); CostMB.Add(_e);}}
    }

    public static ModelChangeFrameConfig DeserializeModelChangeFrameConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new ModelChangeFrameConfig(_buf);
    }

    /// <summary>
    /// Both lists are created in the constructor and are never null afterwards.
    /// </summary>
    public System.Collections.Generic.List<Award_s> CostMJ { get; private set; }
    public System.Collections.Generic.List<Award_s> CostMB { get; private set; }

    public const int __ID__ = 24004414;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // Both lists are rendered by CollectionToString, CostMJ first.
        return "{ "
        + "CostMJ:" + Bright.Common.StringUtil.CollectionToString(CostMJ) + ","
        + "CostMB:" + Bright.Common.StringUtil.CollectionToString(CostMB) + ","
        + "}";
    }
}

}
