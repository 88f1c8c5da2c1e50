// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Pet
{
public sealed class PetAdvAttrAListConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads Id, then Name, then Desc. Both strings are read the same way, so swapping their two
    /// lines would swap their text without any error.
    /// </summary>
    public PetAdvAttrAListConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Name = _buf.ReadString();
        Desc = _buf.ReadString();
    }

    public static PetAdvAttrAListConfig DeserializePetAdvAttrAListConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new PetAdvAttrAListConfig(_buf);
    }

    public int Id { get; private set; }
    public string Name { get; private set; }
    public string Desc { get; private set; }

    public const int __ID__ = -1454751869;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// Name and Desc stay as loaded, because the translator is never invoked.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Id 4, Name "n" and Desc "d" give "{ Id:4,Name:n,Desc:d,}".
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "Name:" + Name + ","
        + "Desc:" + Desc + ","
        + "}";
    }
}

}
