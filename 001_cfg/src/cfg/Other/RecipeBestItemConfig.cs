/*
 * Holds one row of a best-recipe item table: an int Id and a description string, read in that
 * order from a Bright ByteBuf.
 */
namespace cfg.Other
{
/// <summary>
/// 最佳配方道具表
/// </summary>
public sealed class RecipeBestItemConfig : Bright.Config.BeanBase 
{
    public RecipeBestItemConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Desc = _buf.ReadString();
    }

    public static RecipeBestItemConfig DeserializeRecipeBestItemConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new Other.RecipeBestItemConfig(_buf);
    }

    /// <summary>
    /// 道具ID
    /// </summary>
    public int Id { get; private set; }
    /// <summary>
    /// 描述
    /// </summary>
    public string Desc { get; private set; }
   
   public const int __ID__ = -260325691;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// Resolve and TranslateText have empty bodies because the row has no nested beans, but they
    /// keep the same signatures as in the other config beans.
    /// </summary>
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
        + "Desc:" + Desc + ","
        + "}";
    }
}
}
