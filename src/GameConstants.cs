// Game constants: the level goal categories, numbered as the game types of the level files.
public class GameConstants
{
    public enum CategoryType
    {
        Bubble = 1,
        Grid = 2,
        Square = 3,
        NoSink = 4,
        NoGrow = 5,
        lockBubble = 6,
        otherLevel = 7,
        GridSink = 51,
        grid5Sink = 52
    }
}
