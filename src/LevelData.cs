/// <summary>
/// Holds a two-dimensional grid of strings for one level.
/// </summary>
public class LevelData
{
  public string[,] data;
}
