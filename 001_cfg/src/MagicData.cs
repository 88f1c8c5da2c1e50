/// <summary>
/// One skill slot of a character: the skill, its level and experience, slot cost, the techniques
/// it offers and its battle state.
/// </summary>
public class MagicData
{
    public int index;
    public int skillId;

    /// <summary>
    /// 1 when the slot holds a skill.
    /// </summary>
    public int useFlag;
    public string name = "";
    public string Icon = "";
    public string memo = "";
    public int level;
    public int maxLevel;
    public int Exp;
    public int nextExp;
    public int requireSlot;
    public int operation;
    public int consumption;
    public int tribe;
    public bool forgetInBatlle;
    public bool isCD;

    /// <summary>
    /// The techniques of the skill, up to ten.
    /// </summary>
    public Proto_TechData[] techs = new Proto_TechData[10];
}
