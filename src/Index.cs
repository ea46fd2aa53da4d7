// A cell of the hex board: row (0 = top) and column.
[System.Serializable]
public struct Index
{
    public int row;
    public int col;

    public Index(int row, int col)
    {
        this.row = row;
        this.col = col;
    }
}
