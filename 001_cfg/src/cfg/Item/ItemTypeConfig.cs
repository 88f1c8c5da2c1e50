/*
 * Reads one int Type followed by one string Name from a ByteBuf into a read-only record; the other
 * members either return a constant id, print both fields, or do nothing.
 */
namespace cfg.Item {
using System.Collections.Generic;
using Bright.Serialization;
using System;

    public sealed class ItemTypeConfig :  Bright.Config.BeanBase 
    {
        public const int __ID__ = -1413460278;
        public override int GetTypeId() => __ID__;

        /// <summary>
        /// The int precedes the string in the stream, and reading them in the other order would
        /// misparse the record.
        /// </summary>
        public ItemTypeConfig(ByteBuf _buf)
        {
            Type = _buf.ReadInt();
            Name = _buf.ReadString();
        }

        public static ItemTypeConfig DeserializeItemTypeConfig(ByteBuf _buf)
        {
            return new ItemTypeConfig(_buf);
        }

        public  void Resolve(Dictionary<string, object> _tables)
        {
        }

        public  void TranslateText(System.Func<string, string, string> translator)
        {
        }

        public override string ToString()
        {
            return "{ "
            + "Type:" + Type + ","
            + "Name:" + Name + ","
            + "}";
        }
        
        public int Type { get; private set; }
        /// <summary>
        /// #名称
        /// </summary>
        public string Name { get; private set; }
    }

}
