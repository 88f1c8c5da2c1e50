using System;
using UnityEngine;

/// <summary>
/// Turns cell steps and screen vectors into the eight facing directions, rotates directions and
/// writes them as the letters of the walk message.
/// </summary>
public static class DirectionExtension
{
    /// <summary>
    /// The direction a screen vector points to; the zero vector faces Down.
    /// </summary>
    public static Direction Vector2ToDirection(Vector2 v)
    {
        if (v.sqrMagnitude < 1e-8f)
        {
            return Direction.Down;
        }
        int sector = (int)Math.Round(Math.Atan2(v.y, v.x) * 180 / Math.PI / 45);
        switch ((sector + 8) % 8)
        {
            case 0: return Direction.Right;
            case 1: return Direction.RightUp;
            case 2: return Direction.Up;
            case 3: return Direction.LeftUp;
            case 4: return Direction.Left;
            case 5: return Direction.LeftDown;
            case 6: return Direction.Down;
            default: return Direction.RightDown;
        }
    }

    /// <summary>
    /// The direction of a step of cells on the diamond map, as it shows on screen.
    /// </summary>
    public static Direction DiamondVector2IntToDirection(this Vector2Int step)
    {
        Vector2 screen = MapManager.LocationToWorldPos(step) - MapManager.LocationToWorldPos(Vector2Int.zero);
        return Vector2ToDirection(screen);
    }

    /// <summary>
    /// Sprites of the left-facing directions are the right-facing ones mirrored.
    /// </summary>
    public static bool IsFlipX(this Direction dir)
    {
        return dir == Direction.LeftUp || dir == Direction.Left || dir == Direction.LeftDown;
    }

    /// <summary>
    /// The next direction, clockwise or not.
    /// </summary>
    public static Direction Rotate(this Direction dir, bool isClockwise = true)
    {
        return (Direction)(((int)dir + (isClockwise ? 1 : 7)) % 8);
    }

    /// <summary>
    /// The opposite direction.
    /// </summary>
    public static Direction Reverse(this Direction dir)
    {
        return (Direction)(((int)dir + 4) % 8);
    }

    /// <summary>
    /// The letter of the direction in a walk message: 'a'..'h' for a step (type 0), 'A'..'H' for
    /// a turn on the spot (type 1).
    /// </summary>
    public static char DirectionToChar(Direction dir, int type)
    {
        return (char)((type == 0 ? 'a' : 'A') + (int)dir);
    }
}
