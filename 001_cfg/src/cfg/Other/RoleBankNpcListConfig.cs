/*
 * Maps a bank entry Id to an NPC index, both ints read in that order from a Bright ByteBuf. There
 * are no nested beans, so Resolve and TranslateText are empty.
 */
namespace cfg.Other
{
/// <summary>
/// npc银行编号表
/// </summary>
public sealed class RoleBankNpcListConfig : Bright.Config.BeanBase 
{
    public RoleBankNpcListConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Npcidx = _buf.ReadInt();
    }

    public static RoleBankNpcListConfig DeserializeRoleBankNpcListConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new Other.RoleBankNpcListConfig(_buf);
    }

    /// <summary>
    /// 编号
    /// </summary>
    public int Id { get; private set; }
    /// <summary>
    /// npc编号
    /// </summary>
    public int Npcidx { get; private set; }
   
   public const int __ID__ = -40858639;
    public override int GetTypeId() => __ID__;

    public  void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
    }

    public  void TranslateText(System.Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // The output has the form "{ Id:1,Npcidx:2,}", with a comma after the last field as well.
        return "{ "
        + "Id:" + Id + ","
        + "Npcidx:" + Npcidx + ","
        + "}";
    }
}
}
