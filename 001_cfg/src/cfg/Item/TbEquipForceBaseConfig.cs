/*
 * Wraps a single EquipForceBaseConfig record read from a ByteBuf and forwards its properties, plus
 * its Resolve and TranslateText calls, to that one record.
 */
namespace cfg.Item {
using System.Collections.Generic;
using Bright.Serialization;
using System;

public class TbEquipForceBaseConfig
{
	private readonly Item.EquipForceBaseConfig _data;
	
	public TbEquipForceBaseConfig(ByteBuf _buf)
	{
		// The table must hold exactly one row; a count of 0 or 2 throws SerializationException
		// before any row is read.
		if (_buf.ReadSize() != 1)
			throw new SerializationException("table mode=one, but size != 1");
        _data = Item.EquipForceBaseConfig.DeserializeEquipForceBaseConfig(_buf);
	}

	public int OpenLevel => _data.OpenLevel;
	public string OpenLevelTip => _data.OpenLevelTip;
	public int Itemid => _data.Itemid;
	public System.Collections.Generic.List<Award_s> RefineCost => _data.RefineCost;
	public int IntensifyValue => _data.IntensifyValue;
    public  void Resolve(Dictionary<string, object> _tables)
    {
        _data.Resolve(_tables);
    }

    public void TranslateText(System.Func<string, string, string> translator)    
    {
        _data.TranslateText(translator);
    }
}

}
