/*
 * Deserializes a small record of three ints and a display string from a ByteBuf in the fixed order
 * Id, SourceId, TypeId, ShowName, and exposes them as read-only properties. Resolve and
 * TranslateText leave it unchanged, and ToString prints the fields in read order.
 */
namespace cfg.Item {
using System.Collections.Generic;
using Bright.Serialization;
using System;

    public sealed class ItemResourceConfig :  Bright.Config.BeanBase 
    {
        public const int __ID__ = 728894878;
        public override int GetTypeId() => __ID__;

        /// <summary>
        /// Read order must match the written layout; swapping two of the int reads would silently
        /// swap their values rather than fail.
        /// </summary>
        public ItemResourceConfig(ByteBuf _buf)
        {
            Id = _buf.ReadInt();
            SourceId = _buf.ReadInt();
            TypeId = _buf.ReadInt();
            ShowName = _buf.ReadString();
        }

        public static ItemResourceConfig DeserializeItemResourceConfig(ByteBuf _buf)
        {
            return new ItemResourceConfig(_buf);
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
            + "Id:" + Id + ","
            + "SourceId:" + SourceId + ","
            + "TypeId:" + TypeId + ","
            + "ShowName:" + ShowName + ","
            + "}";
        }
        
        /// <summary>
        /// #ID
        /// </summary>
        public int Id { get; private set; }
        /// <summary>
        /// #源ID
        /// </summary>
        public int SourceId { get; private set; }
        /// <summary>
        /// #类型
        /// </summary>
        public int TypeId { get; private set; }
        /// <summary>
        /// #显示名称
        /// </summary>
        public string ShowName { get; private set; }
    }

}
