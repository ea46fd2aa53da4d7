// A rectangle given by its left-bottom corner and size; setting top keeps the bottom and changes the height.
public class LBRect
{
    public float left;
    public float bottom;
    public float width;
    public float height;

    public LBRect(float left, float bottom, float width, float height)
    {
        this.left = left;
        this.bottom = bottom;
        this.width = width;
        this.height = height;
    }

    public float right
    {
        get { return left + width; }
    }

    public float top
    {
        get { return bottom + height; }
        set { height = value - bottom; }
    }
}
