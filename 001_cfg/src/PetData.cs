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
    /// Personality ids of the pet (PetAdvAttrAListConfig keys).
    /// </summary>
    public List<int> PetPresonality = new List<int>();
}
