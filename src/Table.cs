/*
 * Loads the table lazily on the first read of Rows. Each non-blank line becomes a new T whose
 * public fields are named by the header and filled with values converted in the invariant culture.
 * Find reads Rows first so the load has filled byId, and gives default(T) for an unknown id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Rows of Resources/Table/&lt;T's name&gt;.csv: a header of field names, then a row a line.
/// </summary>
public static class Table<T> where T : new()
{
    static List<T> rows;
    static Dictionary<int, T> byId;

    public static List<T> Rows
    {
        get
        {
            if (rows == null)
            {
                Load();
            }
            return rows;
        }
    }

    public static T Find(int id)
    {
        T row;
        if (Rows != null && byId.TryGetValue(id, out row))
        {
            return row;
        }
        return default(T);
    }

    static void Load()
    {
        rows = new List<T>();
        byId = new Dictionary<int, T>();
        string[] lines = Resources.Load<TextAsset>("Table/" + typeof(T).Name).text.Split('\n');
        // Trimming drops a trailing carriage return, so "price\r" cannot become a field name.
        string[] header = lines[0].Trim().Split(',');
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length == 0)
            {
                continue;
            }
            string[] values = lines[i].Trim().Split(',');
            T row = new T();
            for (int j = 0; j < header.Length; j++)
            {
                FieldInfo field = typeof(T).GetField(header[j]);
                field.SetValue(row, Convert.ChangeType(values[j], field.FieldType, CultureInfo.InvariantCulture));
            }
            rows.Add(row);
            // The first column is the id, so a row "5,1,2" is found by Find(5); with a repeated id
            // both rows stay in Rows, but Find gives the later one.
            byId[int.Parse(values[0])] = row;
        }
    }
}
