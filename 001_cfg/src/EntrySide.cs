/*
 * Which side something enters from; Right, being zero, is the default.
 */
using UnityEngine;

public enum EntrySide
{
    Right,
    Left,
}
