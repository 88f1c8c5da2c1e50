/*
 * Holds a list of Com_MonsterLine entries and an int list, originSide, both created empty so
 * callers can add directly.
 */
using System.Collections.Generic;
using DG.Tweening;
using Google.Protobuf.Collections;
using Hotfix;
using Proto;
using UnityEngine;
using UnityEngine.UI;

public class MonsterSacrificeLineData
{
    public List<Com_MonsterLine> lineData;
    public List<int> originSide;
    

    public MonsterSacrificeLineData()
    {
        lineData = new List<Com_MonsterLine>();
        originSide = new List<int>();
    }
}
