/*
 * Fruit-box game state, and jackpot grades ranked from C at one to S at four.
 */
using System.Collections.Generic;

public struct FruityBoxStruct
{
    public int score;
    public int coin;
    public int winScore;
    public Dictionary<int, int> shop;
    public List<int> icons;
    public int endTime;
    public string KUid;
}

public enum JackpotLevel
{
    C = 1,
    B = 2,
    A = 3,
    S = 4,
}
