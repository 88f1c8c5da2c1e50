/*
 * Holds one row of a ride-pet skin table: five int fields and two strings, decoded from a Bright
 * ByteBuf in constructor order and exposed through read-only properties. There are no nested
 * beans, so Resolve and TranslateText do nothing and ToString just lists the values.
 */
namespace cfg.Other
{
public sealed class RidePetSkinConfig : Bright.Config.BeanBase 
{
    /// <summary>
    /// The order matters: Id, Grano, Time, Icon, Name, Memo, then GoRun. Each read consumes bytes
    /// from the shared buffer position, so moving or inserting a read misaligns every field after
    /// it.
    /// </summary>
    public RidePetSkinConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Grano = _buf.ReadInt();
        Time = _buf.ReadInt();
        Icon = _buf.ReadInt();
        Name = _buf.ReadString();
        Memo = _buf.ReadString();
        GoRun = _buf.ReadInt();
    }

    /// <summary>
    /// This static factory is equivalent to calling the constructor.
    /// </summary>
    public static RidePetSkinConfig DeserializeRidePetSkinConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new Other.RidePetSkinConfig(_buf);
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
    /// <summary>
    /// 骑乘后奔跑速度
    /// </summary>
    public int GoRun { get; private set; }
   
   public const int __ID__ = -647093272;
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
        + "GoRun:" + GoRun + ","
        + "}";
    }
}
}
