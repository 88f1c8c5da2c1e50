// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Other
{
/// <summary>
/// Row bean with an Id, three strings, five ints and two Award_s lists, EnterCost and Reward. Only
/// the constructor sets them.
/// </summary>
public sealed class DungeonEnterConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads in order: an int, three strings, five ints, then the EnterCost list and the Reward
    /// list. Each list has its own count, capped by _buf.Size. Reward's count is read right after
    /// the last EnterCost element, so the two lists cannot swap places.
    /// </summary>
    public DungeonEnterConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Name = _buf.ReadString();
        Desc = _buf.ReadString();
        // Type is read as a string here, unlike the int Type in WorldMapInfoConfig.
        Type = _buf.ReadString();
        BoosImage = _buf.ReadInt();
        // MinRole and MaxRole are read as two separate ints; nothing here checks that MinRole is
        // at most MaxRole.
        MinRole = _buf.ReadInt();
        MaxRole = _buf.ReadInt();
        OpenLevel = _buf.ReadInt();
        // BuyLimit is the last scalar; the list counts follow it directly in the buffer.
        BuyLimit = _buf.ReadInt();
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);EnterCost = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); EnterCost.Add(_e);}}
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);Reward = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); Reward.Add(_e);}}
    }

    public static DungeonEnterConfig DeserializeDungeonEnterConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new DungeonEnterConfig(_buf);
    }

    public int Id { get; private set; }
    public string Name { get; private set; }
    public string Desc { get; private set; }
    public string Type { get; private set; }
    public int BoosImage { get; private set; }
    public int MinRole { get; private set; }
    public int MaxRole { get; private set; }
    public int OpenLevel { get; private set; }
    public int BuyLimit { get; private set; }
    public System.Collections.Generic.List<Award_s> EnterCost { get; private set; }
    public System.Collections.Generic.List<Award_s> Reward { get; private set; }

    public const int __ID__ = -607867064;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// The body is empty, so Name and Desc stay exactly as read.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // Prints every field in read order, with both lists rendered by CollectionToString.
        return "{ "
        + "Id:" + Id + ","
        + "Name:" + Name + ","
        + "Desc:" + Desc + ","
        + "Type:" + Type + ","
        + "BoosImage:" + BoosImage + ","
        + "MinRole:" + MinRole + ","
        + "MaxRole:" + MaxRole + ","
        + "OpenLevel:" + OpenLevel + ","
        + "BuyLimit:" + BuyLimit + ","
        + "EnterCost:" + Bright.Common.StringUtil.CollectionToString(EnterCost) + ","
        + "Reward:" + Bright.Common.StringUtil.CollectionToString(Reward) + ","
        + "}";
    }
}

}
