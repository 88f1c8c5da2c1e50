using System;

/// <summary>
/// What BuyItemPanel shows: the goods (an item, a pet or an award entry), how many, the price and
/// the callback on confirm.
/// </summary>
public class BuyItemData
{
    public string title;

    public string submitname;

    public string cancelname;

    public PROTO_CURRENCY currType;

    public int currNum;

    public int itemNum;

    public bool showAppaisal = true;

    public Proto_ItemData item;

    public Proto_PetInfo petInfo;

    public Proto_AwardData awardItem;

    public Action _callback;
}
