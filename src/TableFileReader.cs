using UnityEngine;

/// <summary>
/// Reads a plain text table from Resources: one row a line, cells separated by tabs.
/// </summary>
public static class TableFileReader
{
    /// <summary>
    /// hasHeader: the first line names the columns (the text tables have one) and is not a row.
    /// </summary>
    public static DataTable ReadTableFileFromRes(string path, bool hasHeader = false)
    {
        TextAsset asset = Resources.Load<TextAsset>(path);
        DataTable table = new DataTable();
        bool skip = hasHeader;
        foreach (string line in asset.text.Split('\n'))
        {
            string row = line.TrimEnd('\r');
            if (row.Length == 0)
            {
                continue;
            }
            if (skip)
            {
                skip = false;
                continue;
            }
            table.rows.Add(row.Split('\t'));
        }
        return table;
    }
}
