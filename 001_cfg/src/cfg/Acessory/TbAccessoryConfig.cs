/*
 * Loads accessory records from a serialized byte buffer and indexes them by SprNo. It keeps a list
 * in read order and a dictionary for lookups by key. After construction, Resolve and TranslateText
 * walk the list and pass every record the table map or the translator. GetOrDefault returns null
 * quietly on a missing key, while Get and the indexer log the key first.
 */
namespace cfg.Acessory {
    
    
    /// <summary>
    /// 饰品表
    /// </summary>
    public class TbAccessoryConfig {
        private readonly System.Collections.Generic.Dictionary<int, cfg.Acessory.AccessoryConfig> _dataMap;
        
        private readonly System.Collections.Generic.List<cfg.Acessory.AccessoryConfig> _dataList;
        
        public TbAccessoryConfig(Bright.Serialization.ByteBuf _buf) {
            _dataMap = new System.Collections.Generic.Dictionary<int, cfg.Acessory.AccessoryConfig>();
            _dataList = new System.Collections.Generic.List<cfg.Acessory.AccessoryConfig>();
            
            // ReadSize gives the record count, and each pass deserializes one record from the
            // buffer.
            for(int n = _buf.ReadSize() ; n > 0 ; --n) {
                cfg.Acessory.AccessoryConfig _v;
                _v = cfg.Acessory.AccessoryConfig.DeserializeAccessoryConfig(_buf);
                _dataList.Add(_v);
                // Dictionary.Add throws on a duplicate SprNo, which stops the load; by then that
                // record is already in the list.
                _dataMap.Add(_v.SprNo, _v);
            }
        }
        
        public System.Collections.Generic.Dictionary<int, cfg.Acessory.AccessoryConfig> DataMap { get { return _dataMap; } }
        
        public System.Collections.Generic.List<cfg.Acessory.AccessoryConfig> DataList { get { return _dataList; } }
        
        public cfg.Acessory.AccessoryConfig GetOrDefault(int key) {
            cfg.Acessory.AccessoryConfig _v;
            // On a miss, TryGetValue leaves _v as null, so the caller gets null with no log.
            _dataMap.TryGetValue(key, out _v);
            return _v;
        }
        
        public cfg.Acessory.AccessoryConfig Get(int key) {
            cfg.Acessory.AccessoryConfig _v;
            if(_dataMap.TryGetValue(key, out _v)) return _v;
            // A miss is logged with its key before null is returned.
            Log.Error(string.Format(@"Acessory.AccessoryConfig 没有找到这个主键:{0}", key), false);
            return null;
        }
        
        /// <summary>
        /// The indexer behaves like Get: it logs the key and returns null on a miss.
        /// </summary>
        public cfg.Acessory.AccessoryConfig this[int key] {
            get {
                cfg.Acessory.AccessoryConfig _v;
                if(_dataMap.TryGetValue(key, out _v)) return _v;
                Log.Error(string.Format(@"Acessory.AccessoryConfig 没有找到这个主键:{0}", key), false);
                return null;
            }
        }
        
        public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables) {
            foreach(var _v in _dataList) {
                _v.Resolve(_tables);
            }
        }
        
        public void TranslateText(System.Func<string, string, string> translator) {
            foreach(var _v in _dataList) {
                _v.TranslateText(translator);
            }
        }
    }
}
