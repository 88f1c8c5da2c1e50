/*
 * Loads ChannelConfig rows from a Bright ByteBuf into a list kept in read order and a dictionary
 * keyed by Id. It offers lookups by key and whole-table Resolve and TranslateText passes.
 */
namespace cfg.Other
{
/// <summary>
/// 频道提示表
/// </summary>
public class TbChannelConfig
{
    private readonly System.Collections.Generic.Dictionary<int, ChannelConfig> _dataMap;
    private readonly System.Collections.Generic.List<ChannelConfig> _dataList;
    
    public TbChannelConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, ChannelConfig>();
        _dataList = new System.Collections.Generic.List<ChannelConfig>();
        
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            ChannelConfig _v;
            _v = ChannelConfig.DeserializeChannelConfig(_buf);
            _dataList.Add(_v);
            // A repeated Id makes Dictionary.Add throw during loading. The row is already in the
            // list at that point, but construction fails anyway.
            _dataMap.Add(_v.Id, _v);
        }
    }

    /// <summary>
    /// DataMap and DataList return the backing collections themselves, so a caller that edits them
    /// changes the table.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, ChannelConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<ChannelConfig> DataList => _dataList;

    public ChannelConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    /// <summary>
    /// A miss logs an error naming the key and returns null. GetOrDefault returns null without
    /// logging.
    /// </summary>
    public ChannelConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Other.ChannelConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public ChannelConfig this[int key] { get => Get(key); }

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        foreach(var v in _dataList)
        {
            v.Resolve(_tables);
        }
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
        foreach(var v in _dataList)
        {
            v.TranslateText(translator);
        }
    }
}
}
