/*
 * Wraps a single PetAdvAttrBaseConfig record read from a ByteBuf and exposes its MaxHave and
 * RareUpgrade values directly. Resolve and TranslateText pass straight through to that one record.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;
using System.Collections.Generic;

namespace cfg.Pet
{

/// <summary>
/// 进阶属性池常量
/// </summary>
public class TbPetAdvAttrBaseConfig
{
    private readonly PetAdvAttrBaseConfig _data;
    
    public TbPetAdvAttrBaseConfig(ByteBuf _buf)
    {
        int n = _buf.ReadSize();
        // The stream must hold exactly one record. Any other count, including 0, throws
        // SerializationException before the record is read.
        if(n != 1) throw new SerializationException("table mode=one, but size != 1");
        
        _data = PetAdvAttrBaseConfig.DeserializePetAdvAttrBaseConfig(_buf);
    }
    
    public int MaxHave =>_data.MaxHave;
    /// <summary>
    /// Returns the record's own list, so there is no copy between callers and the loaded data.
    /// </summary>
    public System.Collections.Generic.List<int> RareUpgrade =>_data.RareUpgrade;
    
    public void Resolve(Dictionary<string, object> _tables)
    {
        _data.Resolve(_tables); 
    }
    
    public void TranslateText(System.Func<string, string, string> translator)
    {
        _data.TranslateText(translator);
    }

}

}
