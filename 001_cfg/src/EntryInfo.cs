/// <summary>
/// A unit entering the battle field (a summon): its battle index, name, look, level, HP/MP and
/// status flags.
/// </summary>
public class EntryInfo
{
    public int index;
    public string name;
    public uint baseimageNo;
    public int lv;
    public int hp;
    public int maxhp;
    public int mp;
    public int maxmp;
    public BC_FLAG flg;
}
