/*
 * Easter-egg state record; as a struct, its shop dictionary starts null.
 */
using System.Collections.Generic;

public struct EasterEggStruct
{
    public int layer;
    public int endTime;
    public bool draw;
    public bool init;
    public int retLayer;
    public Dictionary<int, int> shop;
    public string KUid;
}
