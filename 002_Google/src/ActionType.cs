using UnityEngine;

public enum ActionType : byte
{
    Stand = 0,
    Walk = 1,
    StartRun = 2,
    Running = 3,
    EndRun = 4,
    Attack = 5,
    Magic = 6,
    Throw = 7,
    Damage = 8,
    Guard = 9,
    Dead = 10,
    Sit = 11,
    Wave = 12,
    Happy = 13,
    Angry = 14,
    Sad = 15,
    Nod = 16,
    Stone = 17,
    Scissors = 18,
    Cloth = 19,
    Fishing = 20,
    MAX_ACTION = 21
}
