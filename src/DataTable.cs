/*
 * Holds a table's rows as arrays of string cells and reads typed values from them. Every getter
 * goes through Cell, which turns a cell past the row's end, or an empty cell, into null, and the
 * getter then returns its default.
 */
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The rows of a table read by TableFileReader; a missing or empty cell gives the default.
/// </summary>
public class DataTable
{
    public List<string[]> rows = new List<string[]>();

    string Cell(int row, int col)
    {
        string[] cells = rows[row];
        // Each row is split from its own line, so rows can differ in length; for example, row
        // "a\tb" has 2 cells, so column 3 gives null.
        if (col < cells.Length && cells[col].Length > 0)
        {
            return cells[col];
        }
        return null;
    }

    public int GetInt(int row, int col, int defaultValue = 0)
    {
        string cell = Cell(row, col);
        // Parsing uses the invariant culture, and int.Parse throws on any text that is not a plain
        // integer.
        return cell == null ? defaultValue : int.Parse(cell, CultureInfo.InvariantCulture);
    }

    public string GetString(int row, int col, string defaultValue = "")
    {
        string cell = Cell(row, col);
        return cell == null ? defaultValue : cell;
    }

    public float GetFloat(int row, int col)
    {
        string cell = Cell(row, col);
        return cell == null ? 0f : float.Parse(cell, CultureInfo.InvariantCulture);
    }
}
