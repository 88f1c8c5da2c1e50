/*
 * Names the two scroll axes: horizontal is zero and vertical is one.
 */
namespace CircularScrollView
{
    public enum e_Direction
    {
        Horizontal = 0,
        Vertical = 1,
    }
}
