/*
 * Reads one record from a byte buffer: an integer Type, then a string Name. TbMissionMainConfig
 * keys its rows by Type, so Type serves as this record's lookup key and must be unique within a
 * table. Resolve and TranslateText do nothing. ToString prints both fields inside braces.
 */
namespace cfg.Task
{
    public sealed class MissionMainConfig :  Bright.Config.BeanBase 
    {
    	///<summary>
    	///type
    	///</summary>
    	public int Type {get; private set;}
    	public string Name {get; private set;}
    	public const int __ID__ = 1997582558;
    	public MissionMainConfig(Bright.Serialization.ByteBuf _buf) 
    	{
    		Type = _buf.ReadInt();
    		Name = _buf.ReadString();
    	}
    
    	public static MissionMainConfig DeserializeMissionMainConfig(Bright.Serialization.ByteBuf _buf)
    	{
    		return new cfg.Task.MissionMainConfig(_buf);
    	}
    
    	public override int GetTypeId() => __ID__;
    
    	public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    	{
    	}
    
    	public void TranslateText(System.Func<string, string, string> translator)
    	{
    	}
    
    	public override string ToString()
    	{
    		return "{ "
    		+ "Type:" + Type + ","
    		+ "Name:" + Name + ","
    		+ "}";
    	}
    }
}
