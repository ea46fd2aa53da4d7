// Hex board maths: cell to position and back, and the six neighbours of a cell.
using System.Collections.Generic;
using UnityEngine;

public static class Misc
{
    // Row 0 sits one radius below rect.top and rows are sqrt(3)*r apart; odd rows are shifted right
    // by one radius, so column 0 of an even row is centred one radius in from rect.left.
    public static Vector3 IndexToPosition(LBRect rect, Index index)
    {
        float x = rect.left + G.radius + index.col * 2 * G.radius + (index.row % 2 == 1 ? G.radius : 0f);
        float y = rect.top - G.radius - index.row * Mathf.Sqrt(3f) * G.radius;
        return new Vector3(x, y, 0f);
    }

    // The cell whose centre is nearest to pos, from the two rows around it. Rows above 0 give row 0;
    // the column is kept inside the row (odd rows have no column G.cols - 1).
    public static Index PositionToIndex(LBRect rect, Vector3 pos)
    {
        int first = Mathf.FloorToInt((rect.top - G.radius - pos.y) / (Mathf.Sqrt(3f) * G.radius));
        Index best = new Index(0, 0);
        float bestDist = float.MaxValue;
        for (int row = Mathf.Max(first, 0); row <= Mathf.Max(first + 1, 0); row++)
        {
            float shift = row % 2 == 1 ? G.radius : 0f;
            int col = Mathf.RoundToInt((pos.x - rect.left - G.radius - shift) / (2 * G.radius));
            col = Mathf.Clamp(col, 0, G.cols - 1 - row % 2);
            Index one = new Index(row, col);
            Vector3 p = IndexToPosition(rect, one);
            float d = (p.x - pos.x) * (p.x - pos.x) + (p.y - pos.y) * (p.y - pos.y);
            if (d < bestDist)
            {
                bestDist = d;
                best = one;
            }
        }
        return best;
    }

    // The six cells around index, unfiltered (callers drop the ones outside their grid).
    public static List<Index> GetNeighbours(Index index)
    {
        int r = index.row;
        int c = index.col;
        // An odd row is shifted right, so its diagonal neighbours are columns c and c + 1; an even
        // row's are c - 1 and c.
        int d = r % 2 == 1 ? 0 : -1;
        return new List<Index>
        {
            new Index(r, c - 1), new Index(r, c + 1),
            new Index(r - 1, c + d), new Index(r - 1, c + d + 1),
            new Index(r + 1, c + d), new Index(r + 1, c + d + 1)
        };
    }
}
