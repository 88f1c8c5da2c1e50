/*
 * Wraps a table that must hold exactly one PetPotentialBaseConfig row. The constructor reads the
 * count, throws SerializationException unless the count is 1, and then reads that row. UnlockItem
 * and UnlockLevel expose the row's fields, and Resolve and TranslateText forward to it.
 */
using System;
using Bright.Serialization;
using System.Collections.Generic;


using cfg.Pet;

namespace cfg.Pet
{
public class TbPetPotentialBaseConfig
{
    private readonly PetPotentialBaseConfig _data;

    public TbPetPotentialBaseConfig(ByteBuf _buf)
    {
        int n = _buf.ReadSize();
        if(n != 1) throw new SerializationException("table mode=one, but size != 1");
        _data = PetPotentialBaseConfig.DeserializePetPotentialBaseConfig(_buf);
    }

    public int UnlockItem => _data.UnlockItem;
    public int UnlockLevel => _data.UnlockLevel;

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        _data.Resolve(_tables);
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
        _data.TranslateText(translator);
    }
}
}
