/*
 * Holds a year, month, day and hour record, plus enums for scroll layout direction and simple UI
 * animation kind.
 */
using Moli.Core;
using Moli.Geometry;

public struct NRTIME
{
    public int year;

    public int month;

    public int day;

    public int hour;
}

public enum EScrollDirection
{
    HORIZONTAL = 0,	// horizontal layout
    VERTICAL,		// vertical layout
}

public enum ESimpleUIAnimType
{
    Scale,
    Move,
}
