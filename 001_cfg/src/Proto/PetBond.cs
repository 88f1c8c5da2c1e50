/*
 * Defines three protobuf messages that nest inside one another. Proto_SC_PetBond holds a list of
 * Proto_PetBond_Book entries, and each Book holds a list of Proto_PetBond_Pet entries; the outer
 * message also carries a pet id, a skill id list, a string-to-int attribute map and the KUid
 * string. Each class reads and writes the wire format itself through IBufferMessage: WriteTo and
 * MergeFrom(CodedInputStream) hand off to InternalWriteTo and InternalMergeFrom. CalculateSize
 * must predict exactly the bytes InternalWriteTo emits, because each nested message is prefixed
 * with that length. Fields at their default (0, false, empty string, empty list) are skipped when
 * writing, hashing and merging, and tags a parser does not recognise are kept in _unknownFields
 * and written back out.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Proto {

  #region Messages
  /// <summary>
  ///  通用型数据结构体
  /// </summary>
  public sealed class Proto_PetBond_Pet : pb::IMessage<Proto_PetBond_Pet>, pb::IBufferMessage {
    /// <summary>
    /// Parser builds a fresh empty instance for each parse and then fills it through MergeFrom; the
    /// Book message's codec uses this parser to read each nested Pet.
    /// </summary>
    private static readonly pb::MessageParser<Proto_PetBond_Pet> _parser = new pb::MessageParser<Proto_PetBond_Pet>(() => new Proto_PetBond_Pet());
    /// <summary>
    /// Holds fields whose tags InternalMergeFrom did not recognise; it stays null until one is
    /// seen, which is why every use checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<Proto_PetBond_Pet> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looks the descriptor up by position in GameReflection's message type list, and the three
      // messages here use 380, 381 and 382 in turn; if that list changes order, these indexes must
      // follow or reflection and JSON output will describe the wrong type.
      get { return GameReflection.Descriptor.MessageTypes[380]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Proto_PetBond_Pet() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Proto_PetBond_Pet(Proto_PetBond_Pet other) : this() {
      // Scalars copy by value; the two lists are cloned so that later Add calls on the copy do not
      // show up in the original.
      petId_ = other.petId_;
      attrIds_ = other.attrIds_.Clone();
      bondIds_ = other.bondIds_.Clone();
      have_ = other.have_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Proto_PetBond_Pet Clone() {
      // Clone goes through the copy constructor, so any field added to the class must also be
      // copied there or clones will silently lose it.
      return new Proto_PetBond_Pet(this);
    }

    /// <summary>Field number for the "petId" field.</summary>
    public const int PetIdFieldNumber = 1;
    private int petId_;
    /// <summary>
    ///  精灵ID
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int PetId {
      get { return petId_; }
      set {
        petId_ = value;
      }
    }

    /// <summary>Field number for the "attrIds" field.</summary>
    public const int AttrIdsFieldNumber = 2;
    /// <summary>
    /// Tag 18 is field 2 with the length-delimited wire type (2 &lt;&lt; 3 | 2), so AttrIds is
    /// written packed: one tag, a byte length, then each value as a varint; for [1, 2] that is 18,
    /// 2, 1, 2, four bytes in all.
    /// </summary>
    private static readonly pb::FieldCodec<int> _repeated_attrIds_codec
        = pb::FieldCodec.ForInt32(18);
    /// <summary>
    /// Readonly and exposed only through a getter: callers change the contents in place but can
    /// never replace the list or set it to null, which the writer, Equals and Clone all rely on.
    /// </summary>
    private readonly pbc::RepeatedField<int> attrIds_ = new pbc::RepeatedField<int>();
    /// <summary>
    ///  附带属性ID列表
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<int> AttrIds {
      get { return attrIds_; }
    }

    /// <summary>Field number for the "bondIds" field.</summary>
    public const int BondIdsFieldNumber = 3;
    /// <summary>
    /// Same packed layout as AttrIds but under field 3, whose length-delimited tag is 3 &lt;&lt; 3
    /// | 2 = 26.
    /// </summary>
    private static readonly pb::FieldCodec<int> _repeated_bondIds_codec
        = pb::FieldCodec.ForInt32(26);
    private readonly pbc::RepeatedField<int> bondIds_ = new pbc::RepeatedField<int>();
    /// <summary>
    ///  羁绊ID列表
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<int> BondIds {
      get { return bondIds_; }
    }

    /// <summary>Field number for the "have" field.</summary>
    public const int HaveFieldNumber = 4;
    /// <summary>
    /// A false value is treated as absent: it is not written, not hashed, and does not overwrite
    /// anything in MergeFrom.
    /// </summary>
    private bool have_;
    /// <summary>
    ///  1:拥有 0:未拥有
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Have {
      get { return have_; }
      set {
        have_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      // The cast yields null for an object of any other type, so the typed Equals returns false
      // instead of throwing.
      return Equals(other as Proto_PetBond_Pet);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(Proto_PetBond_Pet other) {
      // Comparison runs field by field, lists element by element in order, and ends with the
      // unknown fields, so two messages that differ only in a tag this class cannot read are not
      // equal.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (PetId != other.PetId) return false;
      if(!attrIds_.Equals(other.attrIds_)) return false;
      if(!bondIds_.Equals(other.bondIds_)) return false;
      if (Have != other.Have) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      // Starts from 1 and XORs in each field's hash; scalars at their default add nothing, which
      // keeps the hash consistent with Equals.
      int hash = 1;
      if (PetId != 0) hash ^= PetId.GetHashCode();
      hash ^= attrIds_.GetHashCode();
      hash ^= bondIds_.GetHashCode();
      if (Have != false) hash ^= Have.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      // Renders diagnostic JSON through the descriptor; it is meant for logs, not for parsing
      // back.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // The stream calls back into InternalWriteTo below through the IBufferMessage interface.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Tag 8 is field 1 with the varint wire type (1 << 3 | 0); a PetId of 0 is not written at
      // all and still reads back as 0.
      if (PetId != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(PetId);
      }
      // An empty list writes nothing; a non-empty one writes its single packed block.
      attrIds_.WriteTo(ref output, _repeated_attrIds_codec);
      bondIds_.WriteTo(ref output, _repeated_bondIds_codec);
      if (Have != false) {
        // Tag 32 is field 4 with the varint wire type, so a true value becomes the two bytes 32,
        // 1.
        output.WriteRawTag(32);
        output.WriteBool(Have);
      }
      // Unknown fields are written last, so a message read and written again keeps tags this class
      // does not know.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      // Must follow InternalWriteTo branch for branch, because a parent Book writes this number as
      // each Pet's length prefix and a mismatch would misalign everything after it. Example: PetId
      // 300 needs a two-byte varint, so it adds 1 + 2 = 3; any negative PetId costs 1 + 10.
      int size = 0;
      if (PetId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(PetId);
      }
      size += attrIds_.CalculateSize(_repeated_attrIds_codec);
      size += bondIds_.CalculateSize(_repeated_bondIds_codec);
      if (Have != false) {
        // One byte for tag 32 plus one byte for the bool value.
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(Proto_PetBond_Pet other) {
      // A null source is ignored rather than rejected.
      if (other == null) {
        return;
      }
      // Scalars are overwritten only when the source's value is non-default, so a merge can never
      // reset a field to 0 or false; lists are appended, so merging the same source twice doubles
      // its entries.
      if (other.PetId != 0) {
        PetId = other.PetId;
      }
      attrIds_.Add(other.attrIds_);
      bondIds_.Add(other.bondIds_);
      if (other.Have != false) {
        Have = other.Have;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // The stream calls InternalMergeFrom, which adds to the current contents; to get only the
      // bytes' values, parse into a fresh instance as Parser does.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or at the end of the current nested message's
      // length, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unrecognised tags are stored rather than dropped, so they survive a read-then-write
            // round trip.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // If the same scalar tag appears more than once in the input, the last value read
            // wins.
            PetId = input.ReadInt32();
            break;
          }
          // Both layouts for field 2 are accepted: 18 is a packed block and 16 is a single
          // unpacked varint, so a sender using either encoding is read the same way.
          case 18:
          case 16: {
            attrIds_.AddEntriesFrom(ref input, _repeated_attrIds_codec);
            break;
          }
          // Field 3 accepts the same two layouts: 26 packed, 24 unpacked.
          case 26:
          case 24: {
            bondIds_.AddEntriesFrom(ref input, _repeated_bondIds_codec);
            break;
          }
          case 32: {
            Have = input.ReadBool();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  ///  * 精灵图鉴
  /// </summary>
  public sealed class Proto_PetBond_Book : pb::IMessage<Proto_PetBond_Book>, pb::IBufferMessage {
    /// <summary>
    /// Same parser pattern as the Pet message; Proto_SC_PetBond's data codec uses it to read each
    /// nested Book.
    /// </summary>
    private static readonly pb::MessageParser<Proto_PetBond_Book> _parser = new pb::MessageParser<Proto_PetBond_Book>(() => new Proto_PetBond_Book());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<Proto_PetBond_Book> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return GameReflection.Descriptor.MessageTypes[381]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Proto_PetBond_Book() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Proto_PetBond_Book(Proto_PetBond_Book other) : this() {
      tribe_ = other.tribe_;
      // Cloning the list also clones each Pet message in it, so the copy and the original share no
      // Pet objects.
      pet_ = other.pet_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Proto_PetBond_Book Clone() {
      return new Proto_PetBond_Book(this);
    }

    /// <summary>Field number for the "tribe" field.</summary>
    public const int TribeFieldNumber = 1;
    private int tribe_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int Tribe {
      get { return tribe_; }
      set {
        tribe_ = value;
      }
    }

    /// <summary>Field number for the "pet" field.</summary>
    public const int PetFieldNumber = 2;
    /// <summary>
    /// Message lists are never packed: each Pet is written as its own tag-18 record (field 2,
    /// length-delimited), made up of the tag, a varint length from Pet.CalculateSize, and then the
    /// Pet's bytes.
    /// </summary>
    private static readonly pb::FieldCodec<global::Proto.Proto_PetBond_Pet> _repeated_pet_codec
        = pb::FieldCodec.ForMessage(18, global::Proto.Proto_PetBond_Pet.Parser);
    /// <summary>
    /// Readonly like the Pet id lists; callers change it in place through Pet.
    /// </summary>
    private readonly pbc::RepeatedField<global::Proto.Proto_PetBond_Pet> pet_ = new pbc::RepeatedField<global::Proto.Proto_PetBond_Pet>();
    /// <summary>
    ///  精灵列表
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<global::Proto.Proto_PetBond_Pet> Pet {
      get { return pet_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as Proto_PetBond_Book);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(Proto_PetBond_Book other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Tribe != other.Tribe) return false;
      // List equality calls Pet.Equals on each pair in order, so the same pets in a different
      // order make two Books unequal.
      if(!pet_.Equals(other.pet_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (Tribe != 0) hash ^= Tribe.GetHashCode();
      hash ^= pet_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (Tribe != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(Tribe);
      }
      // Writes one length-prefixed record per Pet, in list order.
      pet_.WriteTo(ref output, _repeated_pet_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (Tribe != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Tribe);
      }
      // For each Pet this adds the tag byte, the length varint and the Pet's own size; a Pet of 4
      // bytes costs 1 + 1 + 4 = 6.
      size += pet_.CalculateSize(_repeated_pet_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(Proto_PetBond_Book other) {
      if (other == null) {
        return;
      }
      if (other.Tribe != 0) {
        Tribe = other.Tribe;
      }
      // The source's Pet entries are appended after the existing ones; entries with the same PetId
      // are not combined.
      pet_.Add(other.pet_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            Tribe = input.ReadInt32();
            break;
          }
          case 18: {
            // Each tag-18 record holds one whole Pet; the codec reads its length, parses only
            // those bytes into a new Pet and appends it.
            pet_.AddEntriesFrom(ref input, _repeated_pet_codec);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  ///  * 精灵图鉴推送消息
  /// </summary>
  public sealed class Proto_SC_PetBond : pb::IMessage<Proto_SC_PetBond>, pb::IBufferMessage {
    /// <summary>
    /// Same parser pattern as the two messages above, for the outer message.
    /// </summary>
    private static readonly pb::MessageParser<Proto_SC_PetBond> _parser = new pb::MessageParser<Proto_SC_PetBond>(() => new Proto_SC_PetBond());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<Proto_SC_PetBond> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return GameReflection.Descriptor.MessageTypes[382]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Proto_SC_PetBond() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Proto_SC_PetBond(Proto_SC_PetBond other) : this() {
      type_ = other.type_;
      data_ = other.data_.Clone();
      petId_ = other.petId_;
      skill_ = other.skill_.Clone();
      attr_ = other.attr_.Clone();
      kUid_ = other.kUid_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Proto_SC_PetBond Clone() {
      return new Proto_SC_PetBond(this);
    }

    /// <summary>Field number for the "type" field.</summary>
    public const int TypeFieldNumber = 1;
    /// <summary>
    /// Starts as an empty string rather than null, and the setter keeps it non-null.
    /// </summary>
    private string type_ = "";
    /// <summary>
    ///  返回value
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public string Type {
      get { return type_; }
      set {
        // CheckNotNull throws ArgumentNullException for null, so this field can be cleared only by
        // assigning an empty string.
        type_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "data" field.</summary>
    public const int DataFieldNumber = 2;
    /// <summary>
    /// Each Book in Data is written as its own tag-18 record (field 2, length-delimited) containing
    /// a complete nested Book, which in turn contains its Pet records.
    /// </summary>
    private static readonly pb::FieldCodec<global::Proto.Proto_PetBond_Book> _repeated_data_codec
        = pb::FieldCodec.ForMessage(18, global::Proto.Proto_PetBond_Book.Parser);
    private readonly pbc::RepeatedField<global::Proto.Proto_PetBond_Book> data_ = new pbc::RepeatedField<global::Proto.Proto_PetBond_Book>();
    /// <summary>
    ///  精灵图鉴中的族类数据
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<global::Proto.Proto_PetBond_Book> Data {
      get { return data_; }
    }

    /// <summary>Field number for the "petId" field.</summary>
    public const int PetIdFieldNumber = 3;
    private int petId_;
    /// <summary>
    ///  精灵ID
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int PetId {
      get { return petId_; }
      set {
        petId_ = value;
      }
    }

    /// <summary>Field number for the "skill" field.</summary>
    public const int SkillFieldNumber = 4;
    /// <summary>
    /// Tag 34 is field 4 with the length-delimited wire type, so Skill is written packed, like the
    /// Pet id lists.
    /// </summary>
    private static readonly pb::FieldCodec<int> _repeated_skill_codec
        = pb::FieldCodec.ForInt32(34);
    private readonly pbc::RepeatedField<int> skill_ = new pbc::RepeatedField<int>();
    /// <summary>
    ///  影响精灵技能ID
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<int> Skill {
      get { return skill_; }
    }

    /// <summary>Field number for the "attr" field.</summary>
    public const int AttrFieldNumber = 5;
    /// <summary>
    /// Each map entry is written as a separate tag-42 record (field 5, length-delimited) holding a
    /// small message: the key under tag 10 (field 1, string) and the value under tag 16 (field 2,
    /// varint); "" and 0 fill in for a key or value that an entry leaves out.
    /// </summary>
    private static readonly pbc::MapField<string, int>.Codec _map_attr_codec
        = new pbc::MapField<string, int>.Codec(pb::FieldCodec.ForString(10, ""), pb::FieldCodec.ForInt32(16, 0), 42);
    /// <summary>
    /// Keys are unique; if a key is read twice, the later value replaces the earlier one.
    /// </summary>
    private readonly pbc::MapField<string, int> attr_ = new pbc::MapField<string, int>();
    /// <summary>
    ///  影响精灵属性
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::MapField<string, int> Attr {
      get { return attr_; }
    }

    /// <summary>Field number for the "KUid" field.</summary>
    public const int KUidFieldNumber = 99;
    /// <summary>
    /// Field number 99 is above 15, so its tag needs two bytes on the wire, unlike every other
    /// field in this file.
    /// </summary>
    private string kUid_ = "";
    /// <summary>
    ///  用于Socket服务器回应查找用
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public string KUid {
      get { return kUid_; }
      set {
        kUid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as Proto_SC_PetBond);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(Proto_SC_PetBond other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Strings are compared by value, not by reference.
      if (Type != other.Type) return false;
      if(!data_.Equals(other.data_)) return false;
      if (PetId != other.PetId) return false;
      if(!skill_.Equals(other.skill_)) return false;
      // Map equality needs the same keys with equal values, regardless of entry order.
      if (!Attr.Equals(other.Attr)) return false;
      if (KUid != other.KUid) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (Type.Length != 0) hash ^= Type.GetHashCode();
      hash ^= data_.GetHashCode();
      if (PetId != 0) hash ^= PetId.GetHashCode();
      hash ^= skill_.GetHashCode();
      hash ^= Attr.GetHashCode();
      if (KUid.Length != 0) hash ^= KUid.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Tag 10 is field 1, length-delimited: the tag, a varint byte length, then the UTF-8 bytes
      // of the string.
      if (Type.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Type);
      }
      data_.WriteTo(ref output, _repeated_data_codec);
      if (PetId != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(PetId);
      }
      skill_.WriteTo(ref output, _repeated_skill_codec);
      attr_.WriteTo(ref output, _map_attr_codec);
      if (KUid.Length != 0) {
        // The tag 99 << 3 | 2 = 794 encoded as a varint: 794 & 127 = 26, plus the continuation
        // bit, gives 154, and 794 >> 7 gives 6.
        output.WriteRawTag(154, 6);
        output.WriteString(KUid);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (Type.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Type);
      }
      size += data_.CalculateSize(_repeated_data_codec);
      if (PetId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(PetId);
      }
      size += skill_.CalculateSize(_repeated_skill_codec);
      size += attr_.CalculateSize(_map_attr_codec);
      if (KUid.Length != 0) {
        // Two tag bytes for field 99, plus the length varint and the string bytes; a 5-character
        // ASCII KUid adds 2 + 1 + 5 = 8.
        size += 2 + pb::CodedOutputStream.ComputeStringSize(KUid);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(Proto_SC_PetBond other) {
      if (other == null) {
        return;
      }
      // Strings are overwritten only when the source's string is non-empty, just as the numeric
      // fields are only overwritten when non-zero.
      if (other.Type.Length != 0) {
        Type = other.Type;
      }
      // Books are appended, so two Books with the same Tribe end up side by side rather than
      // combined.
      data_.Add(other.data_);
      if (other.PetId != 0) {
        PetId = other.PetId;
      }
      skill_.Add(other.skill_);
      // Each source entry is copied in, replacing the value of any key already present; keys found
      // only in this map are kept.
      attr_.MergeFrom(other.attr_);
      if (other.KUid.Length != 0) {
        KUid = other.KUid;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            Type = input.ReadString();
            break;
          }
          case 18: {
            data_.AddEntriesFrom(ref input, _repeated_data_codec);
            break;
          }
          case 24: {
            PetId = input.ReadInt32();
            break;
          }
          // Skill accepts both the packed layout (34) and single varint values (32).
          case 34:
          case 32: {
            skill_.AddEntriesFrom(ref input, _repeated_skill_codec);
            break;
          }
          case 42: {
            // Each tag-42 record adds one key/value pair; a repeated key overwrites the earlier
            // value.
            attr_.AddEntriesFrom(ref input, _map_attr_codec);
            break;
          }
          // 794 is the two-byte tag 154, 6 read back as a single varint.
          case 794: {
            KUid = input.ReadString();
            break;
          }
        }
      }
    }

  }

  #endregion

}
