namespace Google.Protobuf.Reflection
{
    /// <summary>
    /// The types a message field can have
    /// </summary>
    public enum FieldType {
        /// <summary>The Double field type</summary>
        Double = 0,
        /// <summary>The Float field type</summary>
        Float = 1,
        /// <summary>The Int64 field type</summary>
        Int64 = 2,
        /// <summary>The UInt64 field type</summary>
        UInt64 = 3,
        /// <summary>The Int32 field type</summary>
        Int32 = 4,
        /// <summary>The Fixed64 field type</summary>
        Fixed64 = 5,
        /// <summary>The Fixed32 field type</summary>
        Fixed32 = 6,
        /// <summary>The Bool field type</summary>
        Bool = 7,
        /// <summary>The String field type</summary>
        String = 8,
        /// <summary>The Group field type</summary>
        Group = 9,
        /// <summary>The Message field type</summary>
        Message = 10,
        /// <summary>The Bytes field type</summary>
        Bytes = 11,
        /// <summary>The UInt32 field type</summary>
        UInt32 = 12,
        /// <summary>The SFixed32 field type</summary>
        SFixed32 = 13,
        /// <summary>The SFixed64 field type</summary>
        SFixed64 = 14,
        /// <summary>The SInt32 field type</summary>
        SInt32 = 15,
        /// <summary>The SInt64 field type</summary>
        SInt64 = 16,
        /// <summary>The Enum field type</summary>
        Enum = 17,
    }
}
