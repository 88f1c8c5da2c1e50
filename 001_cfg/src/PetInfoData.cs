/*
 * Plain data holders: pet info with a click type, callbacks and an anchored position, plus two
 * UID-and-index pairs.
 */
using System;
using UnityEngine;

public class PetInfoData
{
    public Proto_PetInfo info;
    public PET_INFO_CLICK_TYPE type;
    public Action<PET_INFO_CLICK_TYPE, int> _callback;
    public Action _hidecallback;
    public Vector2 anchoredPosition;
}

public class PetBpData
{
    public string uid;
    public int index;
}

public class OpenPetData
{
    public string uid;
    public int index;
}
