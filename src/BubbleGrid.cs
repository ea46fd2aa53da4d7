// The main board's store: one Bubble per cell of G.rows x G.cols (null = empty), on "Controller".
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;

public class BubbleGrid : MonoBehaviour
{
    private Bubble[,] _grid;
    private int _rows;
    private int _cols;
    Vector3 SetPoint;
    Vector3 SetShark;

    void Awake()
    {
        Allocate();
    }

    // Sized from G.rows, which is 11 for game types 4 and 7 and 250 for the others.
    void Allocate()
    {
        _rows = G.rows;
        _cols = G.cols;
        _grid = new Bubble[_rows, _cols];
    }

    public Bubble Get(Index index)
    {
        return _grid[index.row, index.col];
    }

    public Bubble Get(int row, int col)
    {
        return _grid[row, col];
    }

    public void Set(Index index, Bubble bubble)
    {
        Set(index.row, index.col, bubble);
    }

    // The bubble also learns its cell, so code holding only the bubble can remove it by row and col.
    public void Set(int row, int col, Bubble bubble)
    {
        _grid[row, col] = bubble;
        if (bubble != null)
        {
            bubble.row = row;
            bubble.col = col;
        }
    }

    public void Remove(Index index)
    {
        _grid[index.row, index.col] = null;
    }

    public void Remove(int row, int col)
    {
        _grid[row, col] = null;
    }

    // Returns every bubble still held to the pool (or destroys it), then starts an empty grid of
    // the current G.rows.
    public void Reset()
    {
        SpawnPool pool = PoolManager.Pools["poolBall"];
        for (int i = 0; i < _rows; i++)
        {
            for (int j = 0; j < _cols; j++)
            {
                Bubble b = _grid[i, j];
                if (b == null)
                    continue;
                b.transform.DOKill(false);
                if (b.gameObject.tag == "poolBall")
                {
                    if (b.gameObject.activeSelf)
                        pool.Despawn(b.transform, pool.transform);
                }
                else
                {
                    Destroy(b.gameObject);
                }
            }
        }
        Allocate();
    }

    public int Count
    {
        get
        {
            int res = 0;
            for (int i = 0; i < _rows; i++)
                for (int j = 0; j < _cols; j++)
                    if (_grid[i, j] != null)
                        res++;
            return res;
        }
    }

    // Highest row index holding a bubble, or -1 when the grid is empty.
    public int MaxRow
    {
        get
        {
            for (int i = _rows - 1; i >= 0; i--)
                for (int j = 0; j < _cols; j++)
                    if (_grid[i, j] != null)
                        return i;
            return -1;
        }
    }

    // The distinct plain colours (1 to 8) on the whole board.
    public List<Bubble.Type> GetAllUniqueTypes()
    {
        List<Bubble.Type> types = new List<Bubble.Type>();
        for (int row = MaxRow; row >= 0; row--)
        {
            for (int i = 0; i < _cols; i++)
            {
                Bubble b = _grid[row, i];
                if (b != null && (int)b.type >= 1 && (int)b.type <= 8 && !types.Contains(b.type))
                    types.Add(b.type);
            }
        }
        return types;
    }

    // Same shake as MoveBubbleGrid.BullShake: bubbles within two columns of the hit, in up to four
    // rows at and above it, are pushed aside and up, then ease back.
    public void BullShake(Index index)
    {
        float high = 8f;
        int first_index = (index.row - 4) < 0 ? 0 : (index.row - 4);
        for (int row = index.row; row > first_index; row--)
        {
            float y = 8.0f;
            float time = 0.4f;
            high -= 1f;
            for (int i = 0; i < _cols; ++i)
            {
                Bubble b = _grid[row, i];
                if (b != null && Mathf.Abs(index.col - i) < 3 && b.type != Bubble.Type.Color54 && b.type != Bubble.Type.Color59 && b.type != Bubble.Type.Color60)
                {
                    y -= 1f;
                    time -= 0.05f;
                    if (b.transform.localScale.x == 1.08f)
                    {
                        b.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.InOutSine);
                        SetPoint.Set(1.08f, 1.08f, 1f);
                        b.transform.DOScale(SetPoint, 0.2f).SetEase(Ease.InOutSine).SetDelay(0.2f);
                    }
                    float side = (index.col - i) >= 0 ? -high : high;
                    SetShark.Set(b.transform.localPosition.x + side, b.transform.localPosition.y + y, 0f);
                    b.transform.DOLocalMove(SetShark, time, false).SetEase(Ease.OutQuad);
                    SetShark.Set(b.transform.localPosition.x, b.transform.localPosition.y, 0f);
                    b.transform.DOLocalMove(SetShark, time, false).SetEase(Ease.OutBack).SetDelay(time);
                }
            }
        }
    }
}
