/// <summary>
/// Where a layer of a character hangs on the layer below it: the anchor type and an offset in
/// pixels (offsetX/offsetY) and in scene units (offsetXf/offsetYf, 100 pixels a unit).
/// </summary>
public class AttachDes
{
    public EAttachType type;
    public int offsetX { get; private set; }
    public int offsetY { get; private set; }
    public float offsetXf { get; private set; }
    public float offsetYf { get; private set; }

    public AttachDes(EAttachType type, int offsetX, int offsetY)
    {
        this.type = type;
        SetOffsetX(offsetX);
        SetOffsetY(offsetY);
    }

    public void SetOffsetX(int x)
    {
        offsetX = x;
        offsetXf = x * 0.01f;
    }

    public void SetOffsetY(int y)
    {
        offsetY = y;
        offsetYf = y * 0.01f;
    }
}
