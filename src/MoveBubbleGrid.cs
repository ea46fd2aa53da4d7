/*
 * Stores the bubbles of a move-mode board in a row-by-column array and answers queries over it.
 * ResetBox sizes the array from G.moverows and G.movecols and must run before Get or Set. The type
 * queries scan a band of rows that ends at the deepest occupied row, as reported by MaxRow. The
 * two shake methods start DOTween animations on bubbles near a hit cell: each pushes them aside
 * and lifts them, then tweens them back to where they stood.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class MoveBubbleGrid : MonoBehaviour
{
    /// <summary>
    /// Null until ResetBox runs. A null cell means no bubble.
    /// </summary>
    protected Bubble[,] boxGrid;
    protected int _rows;
    protected int _cols;
    /// <summary>
    /// Scratch vectors reused across tweens. Vector3 is a struct, so each tween call receives its
    /// own copy.
    /// </summary>
    Vector3 SetPoint;
    Vector3 SetShark;

    public Bubble Get(Index index)
    {
        // There is no bounds check, so an index outside the array throws IndexOutOfRangeException.
        return boxGrid[index.row, index.col];
    }

    public Bubble Get(int row, int col)
    {
        return boxGrid[row, col];
    }

    public void Set(Index index, Bubble bubble)
    {
        boxGrid[index.row, index.col] = bubble;
    }

    public void Set(int row, int col, Bubble bubble)
    {
        boxGrid[row, col] = bubble;
    }

    public void Remove(Index index)
    {
        boxGrid[index.row, index.col] = null;
    }

    public void BullShake(Index index, LBRect rect)
    {
        float sideShift = 8f;
        // Visits rows from index.row toward row 0, stopping before first_index. For row 6 that is
        // rows 6, 5, 4 and 3; for row 2, rows 2 and 1.
        int first_index = (index.row - 4) < 0 ? 0 : (index.row - 4);
        for (int row = index.row; row > first_index; row--)
        {
            float y = 8.0f;
            float time = 0.4f;
            // The side push shrinks by one per row: 7 on the hit row, then 6, 5 and 4.
            sideShift -= 1f;
            for (int i = 0; i < _cols; ++i)
            {
                Bubble b = boxGrid[row, i];
                // Only the five columns within two of the hit column are affected, and bubbles of
                // the three listed types are skipped entirely.
                if (b != null && Mathf.Abs(index.col - i) < 3 && b.type != Bubble.Type.Color54 && b.type != Bubble.Type.Color59 && b.type != Bubble.Type.Color60)
                {
                    // Lift and duration reset each row and shrink with every affected bubble. The
                    // first bubble gets 7 and 0.35 s, the fifth 3 and 0.15 s, so time never
                    // reaches zero.
                    y -= 1f;
                    time -= 0.05f;

                    // The scale pulse runs only for a bubble whose scale is exactly 1.08.
                    if (b.transform.localScale.x == 1.08f)
                    {
                        b.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.InOutSine);
                        SetPoint.Set(1.08f, 1.08f, 1f);
                        b.transform.DOScale(SetPoint, 0.2f).SetEase(Ease.InOutSine).SetDelay(0.2f);
                    }

                    // Bubbles at or left of the hit column move left, and those to its right move
                    // right.
                    if ((index.col - i) < 3 && (index.col - i) >= 0)
                    {
                        SetShark.Set(b.transform.localPosition.x - sideShift, b.transform.localPosition.y + y, 0f);
                        b.transform.DOLocalMove(SetShark, time, false).SetEase(Ease.OutQuad);
                    }
                    if ((index.col - i) > -3 && (index.col - i) < 0)
                    {
                        SetShark.Set(b.transform.localPosition.x + sideShift, b.transform.localPosition.y + y, 0f);
                        b.transform.DOLocalMove(SetShark, time, false).SetEase(Ease.OutQuad);
                    }
                    // The return target is read now, before the tweens above have moved the
                    // bubble. The delayed OutBack tween therefore brings it back to its resting
                    // place.
                    SetShark.Set(b.transform.localPosition.x, b.transform.localPosition.y, 0f);
                    b.transform.DOLocalMove(SetShark, time, false).SetEase(Ease.OutBack).SetDelay(time);

                }
            }
        }
    }

    /// <summary>
    /// Works like BullShake but lifts more: 15 falling by 2 per bubble, giving 13, 11 and so on
    /// down to 5. Every bubble gets the scale pulse whatever its current scale. The type exclusions
    /// apply only to the pulse, so Color54, Color59 and Color60 bubbles are still pushed.
    /// </summary>
    public void BullShakeRotate(Index index, LBRect rect)
    {
        float sideShift = 8f;
        int first_index = (index.row - 4) < 0 ? 0 : (index.row - 4);
        for (int row = index.row; row > first_index; row--)
        {
            float y = 15.0f;
            float time = 0.4f;
            sideShift -= 1f;
            for (int i = 0; i < _cols; ++i)
            {
                Bubble b = boxGrid[row, i];
                if (b != null && Mathf.Abs(index.col - i) < 3)
                {
                    y -= 2f;
                    time -= 0.05f;

                    if (b.type != Bubble.Type.Color53 && b.type != Bubble.Type.Color54 && b.type != Bubble.Type.Color59 && b.type != Bubble.Type.Color60)
                    {
                        b.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.InOutSine);
                        SetPoint.Set(1.08f, 1.08f, 1f);
                        b.transform.DOScale(SetPoint, 0.2f).SetEase(Ease.InOutSine).SetDelay(0.2f);
                    }

                    if ((index.col - i) < 3 && (index.col - i) >= 0)
                    {
                        SetShark.Set(b.transform.localPosition.x - sideShift, b.transform.localPosition.y + y, 0f);
                        b.transform.DOLocalMove(SetShark, time, false).SetEase(Ease.OutQuad);
                    }
                    if ((index.col - i) > -3 && (index.col - i) < 0)
                    {
                        SetShark.Set(b.transform.localPosition.x + sideShift, b.transform.localPosition.y + y, 0f);
                        b.transform.DOLocalMove(SetShark, time, false).SetEase(Ease.OutQuad);
                    }
                    SetShark.Set(b.transform.localPosition.x, b.transform.localPosition.y, 0f);
                    b.transform.DOLocalMove(SetShark, time, false).SetEase(Ease.OutBack).SetDelay(time);

                }
            }
        }
    }

    /// <summary>
    /// Returns distinct types with a value of 8 or less, in the order first met, scanning from the
    /// highest row index down. With addType 1 every row is scanned. Otherwise only MaxRow and up to
    /// three rows above it are scanned, so MaxRow 10 covers rows 10 to 7. An empty grid gives
    /// MaxRow -1, and the loop does not run.
    /// </summary>
    public List<Bubble.Type> GetAllUniqueTypes()
    {
        List<Bubble.Type> types = new List<Bubble.Type>();

        int max, first_index;
        if (Commondata.current_game_addType == 1)
        {
            max = G.moverows - 1;
            first_index = 0;
        }
        else
        {
            max = MaxRow;
            first_index = ((max - 3) >= 0) ? (max - 3) : 0;
        }
        for (int row = max; row >= first_index; row--)
        {
            for (int i = 0; i < G.movecols; i++)
            {
                Bubble b = boxGrid[row, i];
                if (b != null)
                {
                    Bubble.Type t = b.type;
                    if (!types.Contains(t) && (int)b.type <= 8)
                    {
                        types.Add(t);
                    }
                }
            }
        }
        return types;
    }

    /// <summary>
    /// Returns bubbles rather than types, so repeats are kept. The band is eight rows ending at
    /// MaxRow, or the whole grid when current_game_type is 4, which is a different flag from the
    /// one GetAllUniqueTypes checks.
    /// </summary>
    public List<Bubble> GetAllBubbleCanMoveTo()
    {
        List<Bubble> _bubble = new List<Bubble>();

        int max, first_index;
        if (Commondata.current_game_type == 4)
        {
            max = G.moverows - 1;
            first_index = 0;
        }
        else
        {
            max = MaxRow;
            first_index = ((max - 7) >= 0) ? (max - 7) : 0;
        }
        for (int row = max; row >= first_index; row--)
        {
            for (int i = 0; i < G.movecols; i++)
            {
                Bubble b = boxGrid[row, i];
                if (b != null)
                {
                    if ((int)b.type <= 8)
                    {
                        _bubble.Add(b);
                    }
                }
            }
        }
        return _bubble;
    }

    public List<Bubble.Type> GetAllWindowShowUniqueTypes()
    {
        List<Bubble.Type> types = new List<Bubble.Type>();

        int max = MaxRow;
        int first_index = (max - 3) <= 0 ? 0 : (max - 3);
        // Scans upward and stops before MaxRow, so the deepest occupied row is left out. MaxRow 5
        // scans rows 2 to 4, and MaxRow 0 or -1 scans nothing.
        for (int row = first_index; row < max; row++)
        {
            for (int i = 0; i < G.movecols; i++)
            {
                Bubble b = boxGrid[row, i];
                if (b != null)
                {
                    Bubble.Type t = b.type;
                    if (!types.Contains(t) && (int)b.type <= 8)
                    {
                        types.Add(t);
                    }

                }
            }
        }
        return types;
    }

    public void ResetBox()
    {
        _rows = G.moverows;
        _cols = G.movecols;
        // The new array drops every reference without destroying the bubble objects. Only addType
        // 2 also destroys the objects tagged moveball.
        boxGrid = new Bubble[_rows, _cols];

        if (Commondata.current_game_addType == 2)
        {
            GameObject[] _balls = GameObject.FindGameObjectsWithTag("moveball");
            for (int i = 0; i < _balls.Length; ++i)
            {
                if (_balls[i])
                    Destroy(_balls[i]);
            }
        }
    }

    /// <summary>
    /// Walks the whole array on each call. Before ResetBox, _rows and _cols are zero, so the result
    /// is 0.
    /// </summary>
    public int Count
    {
        get
        {
            int res = 0;
            for (int i = 0; i < _rows; i++)
            {
                for (int j = 0; j < _cols; j++)
                {
                    if (boxGrid[i, j] != null)
                        res++;
                }
            }

            return res;
        }
    }

    /// <summary>
    /// Gives the largest row index holding a bubble, or -1 for an empty or not yet created grid.
    /// Every cell is visited.
    /// </summary>
    public int MaxRow
    {
        get
        {
            int res = -1;
            for (int i = 0; i < _rows; i++)
            {
                for (int j = 0; j < _cols; j++)
                {
                    if (boxGrid[i, j] != null)
                    {
                        if (i > res)
                            res = i;
                    }
                }
            }

            return res;
        }
    }


}
