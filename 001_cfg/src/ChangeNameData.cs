/*
 * Carries the texts, default name and result callback for a rename prompt, with type naming which
 * kind of name it is.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChangeNameData
{
    public enum ChangeNameType
    {
        Player,
        Pet,
        Stall,
        CustomName,
        BPName,
        PVPSkyLadderName
    }

    public string title;

    public string message;

    public string cancelname;

    public string submitname;

    public string defaultname;

    public Action<string> _callback;

    public ChangeNameType type;
}
