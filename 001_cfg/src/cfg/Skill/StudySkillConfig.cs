// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Skill
{
public sealed class StudySkillConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads eleven fields in a fixed order: ints Id and Type, strings Name and Icon, int Price,
    /// strings Message, Coordinate and JobCorrdinate, then ints Floor, X and Y. Each read continues
    /// where the previous one ended, so adding, removing or moving a read shifts every later field
    /// and breaks the row.
    /// </summary>
    public StudySkillConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Type = _buf.ReadInt();
        Name = _buf.ReadString();
        Icon = _buf.ReadString();
        Price = _buf.ReadInt();
        Message = _buf.ReadString();
        Coordinate = _buf.ReadString();
        JobCorrdinate = _buf.ReadString();
        Floor = _buf.ReadInt();
        X = _buf.ReadInt();
        Y = _buf.ReadInt();
    }

    /// <summary>
    /// Used by the table loader to read one row; it is the same as calling the constructor on the
    /// buffer.
    /// </summary>
    public static StudySkillConfig DeserializeStudySkillConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new StudySkillConfig(_buf);
    }

    public int Id { get; private set; }
    public int Type { get; private set; }
    public string Name { get; private set; }
    public string Icon { get; private set; }
    public int Price { get; private set; }
    public string Message { get; private set; }
    public string Coordinate { get; private set; }
    public string JobCorrdinate { get; private set; }
    public int Floor { get; private set; }
    public int X { get; private set; }
    public int Y { get; private set; }

    public const int __ID__ = -564561295;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// Empty, as is TranslateText: no lookups are made and no string is changed after loading.
    /// </summary>
    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Prints every field in read order with a comma after each, Y included, for example {
    /// Id:1,Type:2,Name:n,Icon:i,Price:50,Message:m,Coordinate:c,JobCorrdinate:j,Floor:1,X:4,Y:5,}.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "Type:" + Type + ","
        + "Name:" + Name + ","
        + "Icon:" + Icon + ","
        + "Price:" + Price + ","
        + "Message:" + Message + ","
        + "Coordinate:" + Coordinate + ","
        + "JobCorrdinate:" + JobCorrdinate + ","
        + "Floor:" + Floor + ","
        + "X:" + X + ","
        + "Y:" + Y + ","
        + "}";
    }
}

}
