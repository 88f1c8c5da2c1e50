/*
 * Builds one read-only item record from a Bright ByteBuf. The constructor pulls three strings,
 * then a long run of ints with four bools mixed in, then a count-prefixed list of ints, all in one
 * fixed order that has to match how the bytes were written. DeserializeItemConfig is a static
 * entry that simply wraps the constructor, GetTypeId reports the class's constant id, and ToString
 * prints every field back in read order. Resolve and TranslateText accept tables and a translator
 * but change nothing, and all properties have private setters, so values are set only while the
 * constructor runs.
 */
namespace cfg.Item {
using System.Collections.Generic;
using Bright.Serialization;
using System;

    /// <summary>
    /// Sealed, so no subclass can reuse this type id or add fields to the layout, and every value
    /// is fixed once the constructor returns.
    /// </summary>
    public sealed class ItemConfig :  Bright.Config.BeanBase 
    {
        /// <summary>
        /// Exposed as a public constant as well as through GetTypeId, so code can compare a
        /// record's id with ItemConfig.__ID__ without holding an instance.
        /// </summary>
        public const int __ID__ = -336351760;
        /// <summary>
        /// Returns the same constant for every instance, whatever its field values.
        /// </summary>
        public override int GetTypeId() => __ID__;

        /// <summary>
        /// Reads each field in sequence from the buffer's current position and advances past it.
        /// Inserting, removing, reordering or retyping any read shifts every later field, so the
        /// sequence must mirror the writer's layout exactly. If any read throws, the exception
        /// leaves the constructor and no record is produced.
        /// </summary>
        public ItemConfig(ByteBuf _buf)
        {
            // The three strings come first, ahead of every number, so Name, Secretname and Label
            // form the head of each record.
            Name = _buf.ReadString();
            Secretname = _buf.ReadString();
            Label = _buf.ReadString();
            // Id is the first int read and is stored exactly as found; nothing in this class
            // checks its range or that it is unique.
            Id = _buf.ReadInt();
            Imagenumber = _buf.ReadInt();
            Cost = _buf.ReadInt();
            Type = _buf.ReadInt();
            Rank = _buf.ReadInt();
            Bothhand = _buf.ReadInt();
            Fieldtype = _buf.ReadInt();
            Ableusebattle = _buf.ReadInt();
            Target = _buf.ReadInt();
            Maxremain = _buf.ReadInt();
            Level = _buf.ReadInt();
            Basefailedprob = _buf.ReadInt();
            // Min/Max pairs start here and run through most of the stat block. Each pair is two
            // consecutive ReadInt calls, min first, and both are stored without being compared, so
            // a stored pair of 5 and 3 stays 5 and 3.
            DurabilityMin = _buf.ReadInt();
            DurabilityMax = _buf.ReadInt();
            AttacknumMin = _buf.ReadInt();
            AttacknumMax = _buf.ReadInt();
            // Ableeffectbetweenhave and Modflg are single ints placed between the attack-count
            // pair and the attack pair, so the run of pairs is broken here; keep them in place
            // when editing nearby reads.
            Ableeffectbetweenhave = _buf.ReadInt();
            Modflg = _buf.ReadInt();
            AttackMin = _buf.ReadInt();
            AttackMax = _buf.ReadInt();
            DefenceMin = _buf.ReadInt();
            DefenceMax = _buf.ReadInt();
            AgilityMin = _buf.ReadInt();
            AgilityMax = _buf.ReadInt();
            MagicMin = _buf.ReadInt();
            MagicMax = _buf.ReadInt();
            RecoveryMin = _buf.ReadInt();
            RecoveryMax = _buf.ReadInt();
            CriticalMin = _buf.ReadInt();
            CriticalMax = _buf.ReadInt();
            CounterMin = _buf.ReadInt();
            CounterMax = _buf.ReadInt();
            HitrateMin = _buf.ReadInt();
            HitrateMax = _buf.ReadInt();
            AvoidMin = _buf.ReadInt();
            AvoidMax = _buf.ReadInt();
            HpMin = _buf.ReadInt();
            HpMax = _buf.ReadInt();
            FpMin = _buf.ReadInt();
            FpMax = _buf.ReadInt();
            LuckMin = _buf.ReadInt();
            LuckMax = _buf.ReadInt();
            CharismaMin = _buf.ReadInt();
            CharismaMax = _buf.ReadInt();
            CharmMin = _buf.ReadInt();
            CharmMax = _buf.ReadInt();
            // The attribute group is read as Attrib, Attrib2, then Attribvalue, Attribvalue2, not
            // as interleaved pairs, and any change to this block has to keep that exact order.
            Attrib = _buf.ReadInt();
            Attrib2 = _buf.ReadInt();
            Attribvalue = _buf.ReadInt();
            Attribvalue2 = _buf.ReadInt();
            StaminaMin = _buf.ReadInt();
            StaminaMax = _buf.ReadInt();
            DexMin = _buf.ReadInt();
            DexMax = _buf.ReadInt();
            IntelligenceMin = _buf.ReadInt();
            IntelligenceMax = _buf.ReadInt();
            PoisonMin = _buf.ReadInt();
            PoisonMax = _buf.ReadInt();
            SleepMin = _buf.ReadInt();
            SleepMax = _buf.ReadInt();
            StoneMin = _buf.ReadInt();
            StoneMax = _buf.ReadInt();
            DrunkMin = _buf.ReadInt();
            DrunkMax = _buf.ReadInt();
            ConfusionMin = _buf.ReadInt();
            ConfusionMax = _buf.ReadInt();
            AmnesiaMin = _buf.ReadInt();
            AmnesiaMax = _buf.ReadInt();
            // Specialeffect is followed by two plain ints read in order; the constructor does not
            // relate them to the effect value.
            Specialeffect = _buf.ReadInt();
            Specialeffectvalue = _buf.ReadInt();
            Specialeffectvalue2 = _buf.ReadInt();
            MatWeapon = _buf.ReadInt();
            MatArmour = _buf.ReadInt();
            MatAccessory = _buf.ReadInt();
            Useaction = _buf.ReadInt();
            // First of four bools: Dropatlogout, Vanishatdrop, Canpetmail and, below, Cansell use
            // ReadBool, so each consumes the buffer's bool encoding rather than an int's. Reading
            // any of them with ReadInt would misalign every field after it.
            Dropatlogout = _buf.ReadBool();
            Vanishatdrop = _buf.ReadBool();
            Canpetmail = _buf.ReadBool();
            // RssMin and RssMax sit between the bool trio and Cansell, so the bools are not
            // contiguous in the stream.
            RssMin = _buf.ReadInt();
            RssMax = _buf.ReadInt();
            Cansell = _buf.ReadBool();
            Exp1 = _buf.ReadInt();
            Exp2 = _buf.ReadInt();
            Rareflg = _buf.ReadInt();
            Inboxflg = _buf.ReadInt();
            AdmMin = _buf.ReadInt();
            AdmMax = _buf.ReadInt();
            // Sellunit is the last fixed field; after it comes the only part of the record whose
            // length varies.
            Sellunit = _buf.ReadInt();
            // Reads the list's stored element count and caps it at _buf.Size, so the capacity and
            // loop bound below never exceed that figure. For example, a stored count of 3 with
            // Size 40 gives 3, while a stored count of 1000000 with Size 12 gives 12. A count of 0
            // leaves an empty list, never null, and a negative result would make the List
            // constructor throw.
            int resourceCount = Math.Min(_buf.ReadSize(), _buf.Size);
            // Capacity is preset to the capped count, so Add does not reallocate inside the loop.
            Resource = new List<int>(resourceCount);
            for (int i = 0; i < resourceCount; i++)
            {
                // Each pass reads one int and appends it, so Resource keeps the order in which the
                // values were written.
                Resource.Add(_buf.ReadInt());
            }
        }

        /// <summary>
        /// Static entry of the same shape as the DeserializeX methods the table classes call for
        /// each row. It adds nothing to the constructor and leaves the buffer just past this
        /// record's last list element, so records can be read back to back.
        /// </summary>
        public static ItemConfig DeserializeItemConfig(ByteBuf _buf)
        {
            return new ItemConfig(_buf);
        }

        /// <summary>
        /// Has an empty body, so the tables are never read; calling it any number of times, or with
        /// null, leaves the record unchanged.
        /// </summary>
        public  void Resolve(Dictionary<string, object> _tables)
        {
        }

        /// <summary>
        /// Also empty: the translator is never invoked, so Name, Secretname and Label keep the text
        /// read from the buffer.
        /// </summary>
        public  void TranslateText(System.Func<string, string, string> translator)
        {
        }

        /// <summary>
        /// Builds a debug string that lists every field as Name:value in the order the constructor
        /// reads them, each followed by a comma, including one just before the closing brace.
        /// </summary>
        public override string ToString()
        {
            // Concatenation prints bools as True or False and turns a null string into nothing
            // rather than throwing; Resource alone goes through StringUtil.CollectionToString.
            return "{ "
            + "Name:" + Name + ","
            + "Secretname:" + Secretname + ","
            + "Label:" + Label + ","
            + "Id:" + Id + ","
            + "Imagenumber:" + Imagenumber + ","
            + "Cost:" + Cost + ","
            + "Type:" + Type + ","
            + "Rank:" + Rank + ","
            + "Bothhand:" + Bothhand + ","
            + "Fieldtype:" + Fieldtype + ","
            + "Ableusebattle:" + Ableusebattle + ","
            + "Target:" + Target + ","
            + "Maxremain:" + Maxremain + ","
            + "Level:" + Level + ","
            + "Basefailedprob:" + Basefailedprob + ","
            + "DurabilityMin:" + DurabilityMin + ","
            + "DurabilityMax:" + DurabilityMax + ","
            + "AttacknumMin:" + AttacknumMin + ","
            + "AttacknumMax:" + AttacknumMax + ","
            + "Ableeffectbetweenhave:" + Ableeffectbetweenhave + ","
            + "Modflg:" + Modflg + ","
            + "AttackMin:" + AttackMin + ","
            + "AttackMax:" + AttackMax + ","
            + "DefenceMin:" + DefenceMin + ","
            + "DefenceMax:" + DefenceMax + ","
            + "AgilityMin:" + AgilityMin + ","
            + "AgilityMax:" + AgilityMax + ","
            + "MagicMin:" + MagicMin + ","
            + "MagicMax:" + MagicMax + ","
            + "RecoveryMin:" + RecoveryMin + ","
            + "RecoveryMax:" + RecoveryMax + ","
            + "CriticalMin:" + CriticalMin + ","
            + "CriticalMax:" + CriticalMax + ","
            + "CounterMin:" + CounterMin + ","
            + "CounterMax:" + CounterMax + ","
            + "HitrateMin:" + HitrateMin + ","
            + "HitrateMax:" + HitrateMax + ","
            + "AvoidMin:" + AvoidMin + ","
            + "AvoidMax:" + AvoidMax + ","
            + "HpMin:" + HpMin + ","
            + "HpMax:" + HpMax + ","
            + "FpMin:" + FpMin + ","
            + "FpMax:" + FpMax + ","
            + "LuckMin:" + LuckMin + ","
            + "LuckMax:" + LuckMax + ","
            + "CharismaMin:" + CharismaMin + ","
            + "CharismaMax:" + CharismaMax + ","
            + "CharmMin:" + CharmMin + ","
            + "CharmMax:" + CharmMax + ","
            + "Attrib:" + Attrib + ","
            + "Attrib2:" + Attrib2 + ","
            + "Attribvalue:" + Attribvalue + ","
            + "Attribvalue2:" + Attribvalue2 + ","
            + "StaminaMin:" + StaminaMin + ","
            + "StaminaMax:" + StaminaMax + ","
            + "DexMin:" + DexMin + ","
            + "DexMax:" + DexMax + ","
            + "IntelligenceMin:" + IntelligenceMin + ","
            + "IntelligenceMax:" + IntelligenceMax + ","
            + "PoisonMin:" + PoisonMin + ","
            + "PoisonMax:" + PoisonMax + ","
            + "SleepMin:" + SleepMin + ","
            + "SleepMax:" + SleepMax + ","
            + "StoneMin:" + StoneMin + ","
            + "StoneMax:" + StoneMax + ","
            + "DrunkMin:" + DrunkMin + ","
            + "DrunkMax:" + DrunkMax + ","
            + "ConfusionMin:" + ConfusionMin + ","
            + "ConfusionMax:" + ConfusionMax + ","
            + "AmnesiaMin:" + AmnesiaMin + ","
            + "AmnesiaMax:" + AmnesiaMax + ","
            + "Specialeffect:" + Specialeffect + ","
            + "Specialeffectvalue:" + Specialeffectvalue + ","
            + "Specialeffectvalue2:" + Specialeffectvalue2 + ","
            + "MatWeapon:" + MatWeapon + ","
            + "MatArmour:" + MatArmour + ","
            + "MatAccessory:" + MatAccessory + ","
            + "Useaction:" + Useaction + ","
            + "Dropatlogout:" + Dropatlogout + ","
            + "Vanishatdrop:" + Vanishatdrop + ","
            + "Canpetmail:" + Canpetmail + ","
            + "RssMin:" + RssMin + ","
            + "RssMax:" + RssMax + ","
            + "Cansell:" + Cansell + ","
            + "Exp1:" + Exp1 + ","
            + "Exp2:" + Exp2 + ","
            + "Rareflg:" + Rareflg + ","
            + "Inboxflg:" + Inboxflg + ","
            + "AdmMin:" + AdmMin + ","
            + "AdmMax:" + AdmMax + ","
            + "Sellunit:" + Sellunit + ","
            + "Resource:" + Bright.Common.StringUtil.CollectionToString(Resource) + ","
            + "}";
        }

        /// <summary>
        /// Every property below has a private setter assigned only in the constructor, so outside
        /// code can read but never reassign them. The undocumented ones are stored exactly as read,
        /// with no interpretation in this class.
        /// </summary>
        public string Name { get; private set; }
        public string Secretname { get; private set; }
        public string Label { get; private set; }
        public int Id { get; private set; }
        /// <summary>
        /// #图片编号
        /// </summary>
        public int Imagenumber { get; private set; }
        /// <summary>
        /// #价格
        /// </summary>
        public int Cost { get; private set; }
        /// <summary>
        /// #类型
        /// </summary>
        public int Type { get; private set; }
        /// <summary>
        /// #稀有度
        /// </summary>
        public int Rank { get; private set; }
        /// <summary>
        /// #双手装备标志
        /// </summary>
        public int Bothhand { get; private set; }
        public int Fieldtype { get; private set; }
        /// <summary>
        /// #战斗中 0-不能 1-能
        /// </summary>
        public int Ableusebattle { get; private set; }
        public int Target { get; private set; }
        public int Maxremain { get; private set; }
        public int Level { get; private set; }
        /// <summary>
        /// #使用失败概率
        /// </summary>
        public int Basefailedprob { get; private set; }
        /// <summary>
        /// #获得durability Min
        /// </summary>
        public int DurabilityMin { get; private set; }
        /// <summary>
        /// #获得durability Max
        /// </summary>
        public int DurabilityMax { get; private set; }
        /// <summary>
        /// #攻击次数Min
        /// </summary>
        public int AttacknumMin { get; private set; }
        /// <summary>
        /// #攻击次数Max
        /// </summary>
        public int AttacknumMax { get; private set; }
        public int Ableeffectbetweenhave { get; private set; }
        public int Modflg { get; private set; }
        /// <summary>
        /// #修正Attack Min
        /// </summary>
        public int AttackMin { get; private set; }
        /// <summary>
        /// #修正Attack Max
        /// </summary>
        public int AttackMax { get; private set; }
        /// <summary>
        /// 修正Defence Min
        /// </summary>
        public int DefenceMin { get; private set; }
        /// <summary>
        /// 修正Defence Max
        /// </summary>
        public int DefenceMax { get; private set; }
        /// <summary>
        /// 修正Agility Min
        /// </summary>
        public int AgilityMin { get; private set; }
        /// <summary>
        /// 修正Agility Max
        /// </summary>
        public int AgilityMax { get; private set; }
        /// <summary>
        /// 修正Magic Min
        /// </summary>
        public int MagicMin { get; private set; }
        /// <summary>
        /// 修正Magic Max
        /// </summary>
        public int MagicMax { get; private set; }
        /// <summary>
        /// 修正Recovery Min
        /// </summary>
        public int RecoveryMin { get; private set; }
        /// <summary>
        /// 修正Recovery Max
        /// </summary>
        public int RecoveryMax { get; private set; }
        /// <summary>
        /// 修正Critical Min
        /// </summary>
        public int CriticalMin { get; private set; }
        /// <summary>
        /// 修正Critical Max
        /// </summary>
        public int CriticalMax { get; private set; }
        /// <summary>
        /// #修正Counter Min
        /// </summary>
        public int CounterMin { get; private set; }
        /// <summary>
        /// #修正Counter Max
        /// </summary>
        public int CounterMax { get; private set; }
        /// <summary>
        /// #修正Hitrate Min
        /// </summary>
        public int HitrateMin { get; private set; }
        /// <summary>
        /// #修正Hitrate Max
        /// </summary>
        public int HitrateMax { get; private set; }
        /// <summary>
        /// #修正Avoid Min
        /// </summary>
        public int AvoidMin { get; private set; }
        /// <summary>
        /// #修正Avoid Max
        /// </summary>
        public int AvoidMax { get; private set; }
        /// <summary>
        /// #修正Hp Min
        /// </summary>
        public int HpMin { get; private set; }
        /// <summary>
        /// #修正Hp Max
        /// </summary>
        public int HpMax { get; private set; }
        /// <summary>
        /// #修正Fp Min
        /// </summary>
        public int FpMin { get; private set; }
        /// <summary>
        /// #修正Fp Max
        /// </summary>
        public int FpMax { get; private set; }
        /// <summary>
        /// #修正Luck Min
        /// </summary>
        public int LuckMin { get; private set; }
        /// <summary>
        /// #修正Luck Max
        /// </summary>
        public int LuckMax { get; private set; }
        /// <summary>
        /// #修正Charisma Min
        /// </summary>
        public int CharismaMin { get; private set; }
        /// <summary>
        /// #修正Charisma Max
        /// </summary>
        public int CharismaMax { get; private set; }
        /// <summary>
        /// #修正Charm Min
        /// </summary>
        public int CharmMin { get; private set; }
        /// <summary>
        /// #修正Charm Max
        /// </summary>
        public int CharmMax { get; private set; }
        /// <summary>
        /// #属性
        /// </summary>
        public int Attrib { get; private set; }
        public int Attrib2 { get; private set; }
        /// <summary>
        /// #属性值
        /// </summary>
        public int Attribvalue { get; private set; }
        public int Attribvalue2 { get; private set; }
        /// <summary>
        /// #修正Stamina Min
        /// </summary>
        public int StaminaMin { get; private set; }
        /// <summary>
        /// #修正Stamina Max
        /// </summary>
        public int StaminaMax { get; private set; }
        /// <summary>
        /// #修正Dex Min
        /// </summary>
        public int DexMin { get; private set; }
        /// <summary>
        /// #修正Dex Max
        /// </summary>
        public int DexMax { get; private set; }
        /// <summary>
        /// #修正Intelligence Min
        /// </summary>
        public int IntelligenceMin { get; private set; }
        /// <summary>
        /// #修正Intelligence Max
        /// </summary>
        public int IntelligenceMax { get; private set; }
        /// <summary>
        /// #修正Poison Min
        /// </summary>
        public int PoisonMin { get; private set; }
        /// <summary>
        /// #修正Poison Max
        /// </summary>
        public int PoisonMax { get; private set; }
        /// <summary>
        /// #修正Sleep Min
        /// </summary>
        public int SleepMin { get; private set; }
        /// <summary>
        /// #修正Sleep Max
        /// </summary>
        public int SleepMax { get; private set; }
        /// <summary>
        /// #修正Stone Min
        /// </summary>
        public int StoneMin { get; private set; }
        /// <summary>
        /// #修正Stone Max
        /// </summary>
        public int StoneMax { get; private set; }
        /// <summary>
        /// #修正Drunk Min
        /// </summary>
        public int DrunkMin { get; private set; }
        /// <summary>
        /// #修正Drunk Max
        /// </summary>
        public int DrunkMax { get; private set; }
        /// <summary>
        /// #修正Confusion Min
        /// </summary>
        public int ConfusionMin { get; private set; }
        /// <summary>
        /// #修正Confusion Max
        /// </summary>
        public int ConfusionMax { get; private set; }
        /// <summary>
        /// #修正Amnesia Min
        /// </summary>
        public int AmnesiaMin { get; private set; }
        /// <summary>
        /// #修正Amnesia Max
        /// </summary>
        public int AmnesiaMax { get; private set; }
        /// <summary>
        /// #追加效果
        /// </summary>
        public int Specialeffect { get; private set; }
        public int Specialeffectvalue { get; private set; }
        public int Specialeffectvalue2 { get; private set; }
        /// <summary>
        /// #武器素材数 
        /// </summary>
        public int MatWeapon { get; private set; }
        /// <summary>
        /// #护甲素材数 
        /// </summary>
        public int MatArmour { get; private set; }
        /// <summary>
        /// #饰品素材数 
        /// </summary>
        public int MatAccessory { get; private set; }
        /// <summary>
        /// #使用演出ID
        /// </summary>
        public int Useaction { get; private set; }
        /// <summary>
        /// #掉线丢弃 0-FALSE 1-TRUE
        /// </summary>
        public bool Dropatlogout { get; private set; }
        /// <summary>
        /// #丢弃消失 0-FALSE 1-TRUE
        /// </summary>
        public bool Vanishatdrop { get; private set; }
        /// <summary>
        /// #宠物送信 0-FALSE 1-TRUE
        /// </summary>
        public bool Canpetmail { get; private set; }
        public int RssMin { get; private set; }
        public int RssMax { get; private set; }
        /// <summary>
        /// #能否出售 0-FALSE 1-TRUE
        /// </summary>
        public bool Cansell { get; private set; }
        public int Exp1 { get; private set; }
        public int Exp2 { get; private set; }
        /// <summary>
        /// Rareflg and, below, Inboxflg are ints, unlike the four fields read with ReadBool, so any
        /// test on them has to compare numbers rather than use them as bools.
        /// </summary>
        public int Rareflg { get; private set; }
        /// <summary>
        /// #邮箱转存
        /// </summary>
        public int Inboxflg { get; private set; }
        /// <summary>
        /// #修正Adm Min
        /// </summary>
        public int AdmMin { get; private set; }
        /// <summary>
        /// #修正Adm Max
        /// </summary>
        public int AdmMax { get; private set; }
        public int Sellunit { get; private set; }

        /// <summary>
        /// Never null once constructed, since the constructor always assigns a new list. The
        /// private setter only blocks reassignment: the getter hands out the record's own List, so
        /// adding or removing through it changes the record for everyone holding it.
        /// </summary>
        public List<int> Resource { get; private set; }
    }

}
