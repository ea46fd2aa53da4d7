/*
 * Reads a level layout from a text resource into a grid of string cells. LoadLevelData starts an
 * empty level list and calls LoadLevel. LoadLevel adds one LevelDataMove for each pass of its
 * outer loop and stores the number of lines read in G.rowsMoveData. GetLevel and Count then read
 * that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LevelDataMove
{
    /// <summary>
    /// Indexed [row, col] and sized G.moverows by G.movecols when loaded.
    /// </summary>
    public string[,] data;
    public LevelDataMove()
    {
    }
}


public class LevelsMove
{
    public TextAsset data;

    List<LevelDataMove> _levels;

    public int current { get; set; }
    /// <summary>
    /// Zero until LoadLevelData has created the list.
    /// </summary>
    public int Count { get { return _levels != null ? _levels.Count : 0; } }

    void Start()
    {


    }

    public LevelDataMove GetLevel(int number)
    {
        // Null before any load, or when number is at or past the end of the list.
        if (_levels == null || number >= _levels.Count)
            return null;

        return _levels[number];
    }

    public void LoadLevelData(int number)
    {
        _levels = new List<LevelDataMove>();
        _levels.Clear();

        LoadLevel(number);

    }


    public void LoadLevel(int number)
    {
        // load the level TextAsset and read it as String.

        string levelDataPath = "leveldataadd" + number;
        // The resource path is the prefix plus the number, so 3 gives leveldataadd3. If that asset
        // is missing, the method returns with nothing added.
        data = Resources.Load(levelDataPath, typeof(TextAsset)) as TextAsset;

        if (data == null)
            return;

        using (var reader = new FastStringReader(data.text))
        {
            bool is_eof = false;
            while (is_eof == false)
            {
                LevelDataMove level;
                level = new LevelDataMove();
                level.data = new string[G.moverows, G.movecols];
                for (int ii = 0; ii < G.moverows; ii++)
                {
                    for (int jj = 0; jj < G.movecols; jj++)
                    {
                        // Cells the file does not fill keep this dash.
                        level.data[ii, jj] = "-";
                    }
                }

                bool is_line = true;
                int cur_row = 0;
                // The inner loop ends only when ReadLine returns null, so one level takes every
                // remaining line of the text.
                while (is_line)
                {
                    string line = reader.ReadLine();
                    if (line == null)
                    {                                /// end of file
                        is_line = false;
                        // At this point cur_row equals the number of lines read, because the
                        // increment below has not yet run for the null read.
                        G.rowsMoveData = cur_row;
                    }
                    else
                    {

                        // Collapses runs of spaces into single spaces, longest runs first. A run
                        // of eight becomes two spaces after the seven-space step and one space
                        // after the last step. Only spaces are handled.
                        line = line.Trim().Replace("       ", " ");
                        line = line.Trim().Replace("      ", " ");
                        line = line.Trim().Replace("     ", " ");
                        line = line.Trim().Replace("    ", " ");
                        line = line.Trim().Replace("   ", " ");
                        line = line.Trim().Replace("  ", " ");

                        string[] temp = line.Split(' ');

                        // Each token goes into the next column of the current row, starting at
                        // column 0.
                        for (int j = 0; j < temp.Length; j++)
                        {
                            level.data[cur_row, j] = temp[j].ToString();
                        }
                    }

                    cur_row++;

                }

                if (is_eof == false)
                {
                    _levels.Add(level);

                    // A null here ends the outer loop. Any other line starts another level.
                    string line = reader.ReadLine();
                    if (line == null)
                        is_eof = true;
                }
            }
        }
    }


}
