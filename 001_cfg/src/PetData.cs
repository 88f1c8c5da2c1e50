using System.Collections.Generic;

/// <summary>
/// One pet slot of a character: the server's pet record and whether the slot holds a pet.
/// </summary>
public class PetData
{
    public Proto_PetInfo data = new Proto_PetInfo();

    /// <summary>
    /// 1 when the slot holds a pet.
    /// </summary>
    public int useFlag;

    public int index;

    /// <summary>
    /// Personality ids of the pet (PetAdvAttrAListConfig keys): its entry attributes (ENTRY_ATT) that are set.
    /// </summary>
    public List<int> PetPresonality
    {
        get { return new List<int> { data.Entry1, data.Entry2, data.Entry3 }.FindAll(id => id > 0); }
    }
}
