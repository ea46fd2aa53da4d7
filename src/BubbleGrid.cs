// The main board's store: one Bubble per cell of G.rows x G.cols (null = empty), on "Controller".
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;

public class BubbleGrid : MoveBubbleGrid
{
    void Awake()
    {
        Allocate();
    }

    // Sized from G.rows, which is 11 for game types 4 and 7 and 250 for the others.
    void Allocate()
    {
        _rows = G.rows;
        _cols = G.cols;
        boxGrid = new Bubble[_rows, _cols];
    }

    public new void Set(Index index, Bubble bubble)
    {
        Set(index.row, index.col, bubble);
    }

    // The bubble also learns its cell, so code holding only the bubble can remove it by row and col.
    public new void Set(int row, int col, Bubble bubble)
    {
        boxGrid[row, col] = bubble;
        if (bubble != null)
        {
            bubble.row = row;
            bubble.col = col;
        }
    }

    public void Remove(int row, int col)
    {
        boxGrid[row, col] = null;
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
                Bubble b = boxGrid[i, j];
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

    // The distinct plain colours (1 to 8) on the whole board.
    public new List<Bubble.Type> GetAllUniqueTypes()
    {
        List<Bubble.Type> types = new List<Bubble.Type>();
        for (int row = MaxRow; row >= 0; row--)
        {
            for (int i = 0; i < _cols; i++)
            {
                Bubble b = boxGrid[row, i];
                if (b != null && (int)b.type >= 1 && (int)b.type <= 8 && !types.Contains(b.type))
                    types.Add(b.type);
            }
        }
        return types;
    }
}
