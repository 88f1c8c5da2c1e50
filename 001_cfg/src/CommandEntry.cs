using System.Collections.Generic;

/// <summary>
/// One battle command being played: who acts on whom and whether it worked. The top entry of an
/// action also holds the single hits (EntryList) and the units it summons (SummonList).
/// </summary>
public class CommandEntry
{
    public BattleRole attacker;
    public BattleRole defender;
    public bool IsSuccess;
    public List<CommandEntry> EntryList = new List<CommandEntry>();
    public List<EntryInfo> SummonList = new List<EntryInfo>();
}
