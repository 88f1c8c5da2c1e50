using System.Collections.Generic;

/// <summary>
/// Character data of the objects around the player as the server last sent it, the NPC last
/// clicked, and the NPCs waiting for the player to come close before they talk.
/// </summary>
public static class EntityDataHolder
{
    /// <summary>
    /// Character data by objindex, kept even when no entity is built for it.
    /// </summary>
    public static Dictionary<int, CharacterData> characterDatas = new Dictionary<int, CharacterData>();

    /// <summary>
    /// NPCs clicked from afar, by objindex, until the player reaches them.
    /// </summary>
    public static Dictionary<int, NPCEntity> characterDownDatas = new Dictionary<int, NPCEntity>();

    /// <summary>
    /// The NPC last clicked; objindex -1 when none.
    /// </summary>
    public static CharacterData currentNPCData = new CharacterData() { objindex = -1 };

    public static bool Contains(int objindex)
    {
        return characterDatas.ContainsKey(objindex);
    }

    /// <summary>
    /// Stores the new cell of a known object.
    /// </summary>
    public static void RefreshCharacterXY(int objindex, int x, int y)
    {
        CharacterData data = characterDatas[objindex];
        data.x = x;
        data.y = y;
        characterDatas[objindex] = data;
    }
}
