/*
 * Reads a count and then that many DrawBoxWishHopePoolConfig rows from a ByteBuf, indexing each by
 * Id in a dictionary and keeping them in order in a list. Lookup members read the dictionary,
 * while Resolve and TranslateText forward to every row via the list.
 */
using System.Collections.Generic;
using Bright.Serialization;


namespace cfg.Active
{

public class TbDrawBoxWishHopePoolConfig
{
    private readonly Dictionary<int, DrawBoxWishHopePoolConfig> _dataMap;
    private readonly List<DrawBoxWishHopePoolConfig> _dataList;
    
    public TbDrawBoxWishHopePoolConfig(ByteBuf _buf)
    {
        _dataMap = new Dictionary<int, DrawBoxWishHopePoolConfig>();
        _dataList = new List<DrawBoxWishHopePoolConfig>();
        
        // With a count of 2, exactly two rows are read, and any later data in the buffer is left
        // unread.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            DrawBoxWishHopePoolConfig _v;
            _v = DrawBoxWishHopePoolConfig.DeserializeDrawBoxWishHopePoolConfig(_buf);
            _dataList.Add(_v);
            // Repeated Ids are rejected: Add throws and the table is not built.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public Dictionary<int, DrawBoxWishHopePoolConfig> DataMap => _dataMap;
    public List<DrawBoxWishHopePoolConfig> DataList => _dataList;

    /// <summary>
    /// Returns null for a missing key without logging, unlike Get.
    /// </summary>
    public DrawBoxWishHopePoolConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    public DrawBoxWishHopePoolConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) { return v; }
        Log.Error(string.Format("{0} 没有找到这个主键:{1}", "Active.DrawBoxWishHopePoolConfig", key), false);
        return null;
    }

    /// <summary>
    /// Gives the same result as Get, including the log entry for a miss.
    /// </summary>
    public DrawBoxWishHopePoolConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) { return v; }
            Log.Error(string.Format("{0} 没有找到这个主键:{1}", "Active.DrawBoxWishHopePoolConfig", key), false);
            return null;
        }
    }

    public void Resolve(Dictionary<string, object> _tables)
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
