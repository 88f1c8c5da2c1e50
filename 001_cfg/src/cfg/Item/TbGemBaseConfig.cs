/*
 * Holds the one GemBaseConfig record stored in its ByteBuf and exposes its fields as pass-through
 * properties.
 */
namespace cfg.Item {
using System.Collections.Generic;
using Bright.Serialization;
using System;

public class TbGemBaseConfig
{
	private readonly Item.GemBaseConfig _data;
	
	public TbGemBaseConfig(ByteBuf _buf)
	{
		// Any count other than one throws SerializationException, so the properties below always
		// have a record to read.
		if (_buf.ReadSize() != 1)
			throw new SerializationException("table mode=one, but size != 1");
        _data = Item.GemBaseConfig.DeserializeGemBaseConfig(_buf);
	}

	public int OpenLevel => _data.OpenLevel;
	public string OpenLevelTip => _data.OpenLevelTip;
	public int Bsxl => _data.Bsxl;
	public int Bssj => _data.Bssj;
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
