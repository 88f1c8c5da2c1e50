/*
 * Holds the single PetResetBaseConfig row of a one-row table. Any count other than 1, including 0,
 * throws SerializationException before a row is read. Each property forwards to the same field on
 * that row, returning whatever the row returns. Resolve and TranslateText delegate to the row.
 */
using System;
using Bright.Serialization;
using System.Collections.Generic;


using cfg.Pet;

namespace cfg.Pet
{
public class TbPetResetBaseConfig
{
    private readonly PetResetBaseConfig _data;

    public TbPetResetBaseConfig(ByteBuf _buf)
    {
        int n = _buf.ReadSize();
        // The count is checked before any row is read, so a badly built table fails at load time.
        // For example, a count of 2 throws here without reading either row.
        if(n != 1) throw new SerializationException("table mode=one, but size != 1");
        _data = PetResetBaseConfig.DeserializePetResetBaseConfig(_buf);
    }

    public int ResetPoint => _data.ResetPoint;
    public int ResetBpPoint => _data.ResetBpPoint;
    public System.Collections.Generic.Dictionary<int, int> RarePower => _data.RarePower;
    public System.Collections.Generic.Dictionary<int, int> SkillPower => _data.SkillPower;
    public int MaxLock => _data.MaxLock;
    public System.Collections.Generic.List<int> LockAddTimes => _data.LockAddTimes;
    public System.Collections.Generic.List<int> LockOpen => _data.LockOpen;
    public System.Collections.Generic.List<int> Luck => _data.Luck;
    public System.Collections.Generic.Dictionary<int, int> ProtectTimes => _data.ProtectTimes;
    public System.Collections.Generic.Dictionary<int, int> MutationRareMin => _data.MutationRareMin;
    public System.Collections.Generic.Dictionary<int, int> MutationRareMax => _data.MutationRareMax;
    public int MutationLevel => _data.MutationLevel;
    public int MutationMustItem => _data.MutationMustItem;
    public System.Collections.Generic.Dictionary<int, int> MutationRareRate => _data.MutationRareRate;
    public int MutationItem => _data.MutationItem;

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
