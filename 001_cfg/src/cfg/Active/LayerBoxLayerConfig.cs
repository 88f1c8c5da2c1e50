// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Active
{
/// <summary>
/// Row pairing an integer Id with a list of Award_s rewards.
/// </summary>
public sealed class LayerBoxLayerConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads Id, then a Reward count capped at _buf.Size and that many awards; with a count of 2
    /// the buffer yields two Award_s entries in order.
    /// </summary>
    public LayerBoxLayerConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);Reward = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); Reward.Add(_e);}}
    }

    public static LayerBoxLayerConfig DeserializeLayerBoxLayerConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new LayerBoxLayerConfig(_buf);
    }

    /// <summary>
    /// Set only by the constructor, like every property here.
    /// </summary>
    public int Id { get; private set; }
    public System.Collections.Generic.List<Award_s> Reward { get; private set; }

    public const int __ID__ = -2130838085;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Reward goes through CollectionToString, with a trailing comma after it.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "Reward:" + Bright.Common.StringUtil.CollectionToString(Reward) + ","
        + "}";
    }
}

}
