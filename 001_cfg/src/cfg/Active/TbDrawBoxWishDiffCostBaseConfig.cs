/*
 * Wraps a table that holds exactly one DrawBoxWishDiffCostBaseConfig row. The constructor reads a
 * size from the buffer, rejects any value other than one, and deserializes that single row. Every
 * property, Resolve and TranslateText then forward to that row.
 */
using System.Collections.Generic;
using Bright.Serialization;


namespace cfg.Active
{

public class TbDrawBoxWishDiffCostBaseConfig
{
    private readonly DrawBoxWishDiffCostBaseConfig _data;

    public TbDrawBoxWishDiffCostBaseConfig(ByteBuf _buf) 
    {
        // A size of 0 or 2 both throw here, so an instance never exists without its row.
        if (_buf.ReadSize() != 1) { throw new SerializationException("table mode=one, but size != 1"); }
        _data = DrawBoxWishDiffCostBaseConfig.DeserializeDrawBoxWishDiffCostBaseConfig(_buf);
    }

    public int Version => _data.Version;
    /// <summary>
    /// Returns whatever list the row holds; nothing is copied here.
    /// </summary>
    public List<int> OneCost => _data.OneCost;
    public int GoldDayCount => _data.GoldDayCount;
    public int OneGold => _data.OneGold;
    public int DefLikeId => _data.DefLikeId;
    public int ExpItem => _data.ExpItem;
    public int PetMaxGetKey => _data.PetMaxGetKey;
    public string Title => _data.Title;
    public string Msg => _data.Msg;
    public string ExchangePetDetial => _data.ExchangePetDetial;

    public void Resolve(Dictionary<string, object> _tables)
    {
        _data.Resolve(_tables);
    }

    /// <summary>
    /// The row decides which of its strings the translator is applied to.
    /// </summary>
    public void TranslateText(System.Func<string, string, string> translator)
    {
        _data.TranslateText(translator);
    }


}

}
