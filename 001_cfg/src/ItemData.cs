using System.Collections.Generic;

/// <summary>
/// One item slot of a character (equipment slots first, then the pack): the server's item record
/// and whether the slot holds an item.
/// </summary>
public class ItemData
{
    public Proto_ItemData data = new Proto_ItemData();

    /// <summary>
    /// 1 when the slot holds an item.
    /// </summary>
    public int useFlag;

    /// <summary>
    /// Durability as shown, "now/max".
    /// </summary>
    public string damage = "";

    /// <summary>
    /// 1 when the item kills its target at one blow.
    /// </summary>
    public int deadTargetFlag;

    /// <summary>
    /// Random attribute ids of an enhanced equipment: applied, and rolled but not yet applied.
    /// </summary>
    public List<int> IntensifyInfo = new List<int>();

    public List<int> IntensifyInfoTemp = new List<int>();
}
