/*
 * Holds one row of a role halo table: the Id, Grano, Time and Icon ints followed by the Name and
 * Memo strings, decoded from a Bright ByteBuf. It matches the ride-pet skin row without the
 * trailing GoRun field. Resolve and TranslateText are empty because the row has no nested beans.
 */
namespace cfg.Other
{
public sealed class RoleHaloConfig : Bright.Config.BeanBase 
{
    /// <summary>
    /// The reads run in declaration order against one buffer position, so the four ints must come
    /// before the two strings exactly as written.
    /// </summary>
    public RoleHaloConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Grano = _buf.ReadInt();
        Time = _buf.ReadInt();
        Icon = _buf.ReadInt();
        Name = _buf.ReadString();
        Memo = _buf.ReadString();
    }

    public static RoleHaloConfig DeserializeRoleHaloConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new Other.RoleHaloConfig(_buf);
    }

    /// <summary>
    /// 编号
    /// </summary>
    public int Id { get; private set; }
    /// <summary>
    /// 资源文件
    /// </summary>
    public int Grano { get; private set; }
    /// <summary>
    /// 时效
    /// </summary>
    public int Time { get; private set; }
    /// <summary>
    /// 图标
    /// </summary>
    public int Icon { get; private set; }
    /// <summary>
    /// 名称
    /// </summary>
    public string Name { get; private set; }
    /// <summary>
    /// 说明
    /// </summary>
    public string Memo { get; private set; }
   
   public const int __ID__ = -773625198;
    public override int GetTypeId() => __ID__;

    public  void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
    }

    public  void TranslateText(System.Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "Grano:" + Grano + ","
        + "Time:" + Time + ","
        + "Icon:" + Icon + ","
        + "Name:" + Name + ","
        + "Memo:" + Memo + ","
        + "}";
    }
}
}
