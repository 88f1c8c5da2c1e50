/*
 * Loads a table of message records from a binary buffer: a size prefix, then that many records.
 * Each record is kept both in read order in a list and keyed by Id in a dictionary. Lookups use
 * the dictionary: GetOrDefault returns null silently on a miss, while Get and the indexer log an
 * error and return null. Resolve and TranslateText forward to every record in list order.
 */
namespace cfg.Message
{
public class TbMsgConfig
{
    private readonly System.Collections.Generic.Dictionary<int, Message.MsgConfig> _dataMap;
    private readonly System.Collections.Generic.List<Message.MsgConfig> _dataList;
    
    public TbMsgConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, Message.MsgConfig>();
        _dataList = new System.Collections.Generic.List<Message.MsgConfig>();
        
        // ReadSize gives the record count, and the loop counts down to read that many records in
        // sequence; a count of zero leaves both collections empty.
        for(var n = _buf.ReadSize() ; n > 0 ; --n)
        {
            Message.MsgConfig _v;
            _v = Message.MsgConfig.DeserializeMsgConfig(_buf);
            _dataList.Add(_v);
            // Dictionary.Add throws on a duplicate Id, so two records sharing an Id abort loading.
            _dataMap.Add(_v.Id, _v);
        }
    }

    /// <summary>
    /// These return the table's own collections, not copies, so changes by callers alter the table.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, Message.MsgConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<Message.MsgConfig> DataList => _dataList;

    public Message.MsgConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    /// <summary>
    /// Get and the indexer behave the same: a missing key is logged with its value and null is
    /// returned instead of throwing, so callers must check for null.
    /// </summary>
    public Message.MsgConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v))
        {
            return v;
        }
        Log.Error($"Message.MsgConfig 没有找到这个主键:{key}", false);
        return null;
    }

    public Message.MsgConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v))
            {
                return v;
            }
            Log.Error($"Message.MsgConfig 没有找到这个主键:{key}", false);
            return null;
        }
    }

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
