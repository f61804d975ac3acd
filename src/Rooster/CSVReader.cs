/*
 * Parses CSV text into a 2D string grid indexed [column, row] and can log a grid for debugging.
 * SplitCsvGrid splits on newlines and runs SplitCsvLine over every line twice: first to find the
 * widest row, then to fill the grid, unescaping doubled quotes.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System.Linq;

namespace Rooster
{
    public class CSVReader
    {
       
        public static void DebugOutputGrid(string[,] grid)
        {
            string textOutput = "";
            // GetUpperBound gives the last index, so these loops stop before it and skip the extra
            // column and row that SplitCsvGrid allocates.
            for (int y = 0; y < grid.GetUpperBound(1); y++)
            {
                for (int x = 0; x < grid.GetUpperBound(0); x++)
                {

                    textOutput += grid[x, y];
                    textOutput += "|";
                }
                textOutput += "\n";
            }
            Debug.Log(textOutput);
        }

        public static string[,] SplitCsvGrid(string csvText)
        {
            string[] lines = csvText.Split("\n"[0]);

            // finds the max width of row
            int width = 0;
            for (int i = 0; i < lines.Length; i++)
            {
                string[] row = SplitCsvLine(lines[i]);
                width = Mathf.Max(width, row.Length);
            }

            // creates new 2D string grid to output to
            string[,] outputGrid = new string[width + 1, lines.Length + 1];
            for (int y = 0; y < lines.Length; y++)
            {
                string[] row = SplitCsvLine(lines[y]);
                for (int x = 0; x < row.Length; x++)
                {
                    outputGrid[x, y] = row[x];

                    // replaces "" with " in the output
                    outputGrid[x, y] = outputGrid[x, y].Replace("\"\"", "\"");
                }
            }

            return outputGrid;
        }

        public static string[] SplitCsvLine(string line)
        {
            // Each match is a quoted field, an unquoted run up to a comma or line break, or an
            // empty position before a delimiter; quoted fields lose their surrounding quotes.
            return (from System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(line,
            @"(((?<x>(?=[,\r\n]+))|""(?<x>([^""]|"""")+)""|(?<x>[^,\r\n]+)),?)",
            System.Text.RegularExpressions.RegexOptions.ExplicitCapture)
                    select m.Groups[1].Value).ToArray();
        }

    }

}
