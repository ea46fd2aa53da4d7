// The hanging bubble cluster of addType 2 (on CreateParent), laid out from leveldataadd{level}; MoveRotateControl builds on it.
using System.Collections.Generic;
using UnityEngine;

public class CreateMesh : MonoBehaviour
{
    public enum RemoveType
    {
        ChainRemoval,
        UnlinkRemoval
    }

    // Parent of the cluster's bubbles and cell squares; made as a child when not set.
    public GameObject BallOfContain;
    [HideInInspector]
    public MoveBubbleGrid boxGrid;
    [HideInInspector]
    public Bubble checkBall;
    [HideInInspector]
    public List<GameObject> hinges = new List<GameObject>();

    protected BubbleManager bubble_manager;
    private GameObject[,] squares;
    private LBRect rect;
    private Vector3 origin;

    public void startCreate()
    {
        Create(0);
    }

    // Lays out the file's layout number `layout` (the first when the file has fewer). Cell (r, c)
    // sits at its hex position less the anchor's: the core bubble (15) if any, else row 0's middle.
    protected void Create(int layout)
    {
        bubble_manager = GameObject.Find("Controller").GetComponent<BubbleManager>();
        if (BallOfContain == null)
        {
            BallOfContain = new GameObject("BallOfContain");
            BallOfContain.transform.SetParent(transform, false);
        }
        if (boxGrid == null)
            boxGrid = GetComponent<MoveBubbleGrid>();
        if (boxGrid == null)
            boxGrid = gameObject.AddComponent<MoveBubbleGrid>();
        // A cluster used again for the next level lets go of the last level's bubbles and squares.
        for (int r = boxGrid.MaxRow; r >= 0; r--)
        {
            for (int c = 0; c < G.movecols; c++)
            {
                if (boxGrid.Get(r, c) != null)
                    boxGrid.Get(r, c).RemoveForDespawn();
            }
        }
        if (squares != null)
        {
            foreach (GameObject s in squares)
            {
                if (s)
                    Destroy(s);
            }
        }
        boxGrid.ResetBox();
        squares = new GameObject[G.moverows, G.movecols];
        hinges.Clear();

        LevelsMove levels = new LevelsMove();
        levels.LoadLevelData(Commondata.level_number);
        LevelDataMove ld = levels.GetLevel(layout) ?? levels.GetLevel(0);
        if (ld == null)
            return;
        rect = new LBRect(0f, 0f, G.movecols * 2f * G.radius, G.moverows * 2f * G.radius);
        Index anchor = new Index(0, G.movecols / 2);
        for (int r = 0; r < G.moverows; r++)
        {
            for (int c = 0; c < G.movecols; c++)
            {
                if (IsCell(ld.data[r, c]) && Bubble.CharToType(ld.data[r, c]) == Bubble.Type.Color15)
                    anchor = new Index(r, c);
            }
        }
        origin = Misc.IndexToPosition(rect, anchor);
        for (int r = 0; r < G.moverows; r++)
        {
            for (int c = 0; c < G.movecols; c++)
            {
                if (!IsCell(ld.data[r, c]))
                    continue;
                Bubble one = bubble_manager.GetOneBubbleAtPosition(GetSquare(r, c).transform.position, Bubble.CharToType(ld.data[r, c]));
                one.row = r;
                one.col = c;
                one.transform.parent = BallOfContain.transform;
                boxGrid.Set(r, c, one);
            }
        }
    }

    bool IsCell(string code)
    {
        return code != "-" && code != string.Empty;
    }

    // The empty anchor object of cell (row, col), made on first use under BallOfContain.
    public GameObject GetSquare(int row, int col)
    {
        if (squares[row, col] == null)
        {
            GameObject square = new GameObject("Square" + row + "_" + col);
            square.transform.SetParent(BallOfContain.transform, false);
            square.transform.localPosition = Misc.IndexToPosition(rect, new Index(row, col)) - origin;
            squares[row, col] = square;
        }
        return squares[row, col];
    }

    // The docked shot (checkBall, row/col set) pops what it would on the board (its group of 3 or
    // more, the clean and rainbow rules: BubbleManager.ShotRemoval), what is left unattached
    // drops, and the next shooter is loaded.
    public virtual void StopBubble()
    {
        List<Index> remove = bubble_manager.ShotRemoval(boxGrid, checkBall, new Index(checkBall.row, checkBall.col));
        if (remove.Count > 0)
        {
            RemoveBubbles(remove, RemoveType.ChainRemoval);
            RemoveBubbles(GetUnlinkedRotate(), RemoveType.UnlinkRemoval);
        }
        bubble_manager._shooter = null;
        bubble_manager._fired = false;
        bubble_manager.LoadShooterBubble();
    }

    List<Index> Neighbours(Index index)
    {
        List<Index> res = new List<Index>(Misc.GetNeighbours(index));
        res.RemoveAll(n => n.row < 0 || n.row >= G.moverows || n.col < 0 || n.col >= G.movecols);
        return res;
    }

    // The bubbles no longer joined to the core bubbles (15), or to row 0 when there is no core.
    public List<Index> GetUnlinkedRotate()
    {
        bool[,] seen = new bool[G.moverows, G.movecols];
        List<Index> linked = new List<Index>();
        for (int r = 0; r < G.moverows; r++)
        {
            for (int c = 0; c < G.movecols; c++)
            {
                Bubble b = boxGrid.Get(r, c);
                if (b != null && b.type == Bubble.Type.Color15)
                    linked.Add(new Index(r, c));
            }
        }
        if (linked.Count == 0)
        {
            for (int c = 0; c < G.movecols; c++)
            {
                if (boxGrid.Get(0, c) != null)
                    linked.Add(new Index(0, c));
            }
        }
        foreach (Index i in linked)
            seen[i.row, i.col] = true;
        for (int k = 0; k < linked.Count; k++)
        {
            foreach (Index n in Neighbours(linked[k]))
            {
                if (!seen[n.row, n.col] && boxGrid.Get(n) != null)
                {
                    seen[n.row, n.col] = true;
                    linked.Add(n);
                }
            }
        }
        List<Index> unlinked = new List<Index>();
        for (int r = 0; r < G.moverows; r++)
        {
            for (int c = 0; c < G.movecols; c++)
            {
                if (!seen[r, c] && boxGrid.Get(r, c) != null)
                    unlinked.Add(new Index(r, c));
            }
        }
        return unlinked;
    }

    // A chain pops one bubble after another (scoring G.destroy_fraction by its place); unlinked
    // bubbles leave the cluster and fall.
    public void RemoveBubbles(List<Index> bubbles, RemoveType type)
    {
        for (int i = 0; i < bubbles.Count; i++)
        {
            Bubble b = boxGrid.Get(bubbles[i]);
            if (b == null)
                continue;
            boxGrid.Remove(bubbles[i]);
            if (type == RemoveType.ChainRemoval)
            {
                bubble_manager.ChangeFraction((int)G.destroy_fraction[Mathf.Min(i, 9)]);
                b.BeginRemove(0.05f * i, bubble_manager.boom0);
            }
            else
            {
                b.transform.parent = null;
                b.gameObject.AddComponent<FallEffect>();
            }
        }
    }

    // Whether a position overlaps a bubble of the main grid (closer than 2 * radius * epsilon).
    public bool IsCollidingOthers(Vector3 position, float epsilon)
    {
        BubbleGrid grid = bubble_manager._grid;
        for (int i = grid.MaxRow; i >= 0; i--)
        {
            for (int j = 0; j < G.cols; j++)
            {
                Bubble one = grid.Get(i, j);
                if (one != null && bubble_manager.IsCloseEnough(one.transform.position, position, epsilon))
                    return true;
            }
        }
        return false;
    }
}
