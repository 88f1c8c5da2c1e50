using System;

/// <summary>
/// A recharge the player is about to pay for: the recharge table id, price, what it buys and for
/// which character, and what to do once the payment link is asked for.
/// </summary>
public struct RechargeTip
{
    public int ID;
    public int MoneyNum;
    public int CommodityNum;
    public RechargeTipType Type;
    public string Uid;
    public string Info;
    public Action RechargeAction;
}
