/*
 * Holds the auto-fight skill choices for the player and the pet, and works out which pet skill
 * slot to use. GetBattlePetData picks the current account's pet whose DepartureBattleStatus is 2.
 * GetPetSkillIndexFromUid, which PetSkillIndex reads, scans that pet's skills in three steps. It
 * prefers the used skill whose TechId equals PetTechID, then a used skill with SkillId 73, then
 * slot 0. The other properties are plain stored values, and each skill ID starts at 73.
 */
using Hotfix;
using Proto;

public class AutoFightConfig
{
    private int petTechID = 0;
	
	/// <summary>
	/// Returns the first matching pet in list order, or null when no pet has status 2 or the list
	/// is empty.
	/// </summary>
	public PetData GetBattlePetData()
    {
        System.Collections.Generic.List<PetData> arrPetData = PlayerDataHolder.GetPetDatasFromUid(BattleDataHolder.CurrentAccount);
        foreach (var pet in arrPetData)
        {
            if (pet.data.DepartureBattleStatus == 2)
            {
                return pet;
            }
        }
        return null;
    }

    public int PetSkillIndex
	{
		get
		{
			return GetPetSkillIndexFromUid();
		}
	}

    public int GetPetSkillIndexFromUid()
    {
        int point = -1;
        int skillIndex = -1;
        bool useSetUp = false;
        PetData petData = GetBattlePetData();
        // With no battle pet, or a pet whose useFlag is not 1, the result is 0; a pet with a null
        // skill list keeps -1.
        if (petData != null && petData.useFlag == 1)
        {
            var arrTech = petData.data.PetSkills;
            if (arrTech != null)
            {
                int num = 0;
                // Only skills with Use set are counted or matched; the loop stops at the first
                // used skill whose TechId equals petTechID.
                for (int i = 0; i < arrTech.Count; i++)
                {
                    if (arrTech[i].Use)
                    {
                        num++;

                        // skillIndex keeps the last used SkillId 73 slot seen before the loop ends
                        // or breaks.
                        if (arrTech[i].SkillId == 73)
                        {
                            skillIndex = i;
                        }

                        if (petTechID == arrTech[i].TechId)
                        {
                            useSetUp = true;
                            point = i;
                            break;
                        }
                    }
                }

                // Fallback example: skills [A used, B used with SkillId 73] with no TechId match
                // give 1; with A alone, 0; with no used skill, -1.
                if (!useSetUp)
                {
                    if (num == 0)
                    {
                        point = -1;
                    }
                    else
                    {
                        if (skillIndex == -1)
                        {
                            point = 0;
                        }
                        else
                        {
                            point = skillIndex;
                        }
                    }
                }
            }
        }
        else
        {
            point = 0;
        }

		return point;
    }

    //主动技能ID
    private int playerSkillId = 73;
	
	public int PlayerSkillId
	{
		get
		{
			return playerSkillId;
		}
        set
        {
			playerSkillId = value;
        }
	}

    //主动技能技法Index,
    public int PlayerTechIndex { get; set; }


    //主动技能ID
    private int playerSkillId2 = 73;

    public int PlayerSkillId2
    {
        get
        {
            return playerSkillId2;
        }
        set
        {
            playerSkillId2 = value;
        }
    }



    //主动技能技法Index == playerTechIndex
    public int PlayerTechIndex2 { get; set; }









    //扮演技能ID
    private int petSkillId = 73;

    public int PetSkillId
    {
        get
        {
            return petSkillId;
        }
        set
        {
            petSkillId = value;
        }
    }

	public int PetTechID
    {
        get
        {
            return petTechID;
        }
        set
        {
			petTechID = value;
        }
    }
}
