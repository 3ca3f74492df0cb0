/*
 * Joins the parts in order with no separator; a null part adds nothing, so {"a", null, 3} gives
 * "a3".
 */
using System.Text;

/// <summary>
/// Small string helpers.
/// </summary>
public static class UtilTools
{
    public static string StringBuilder(object[] parts)
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < parts.Length; i++)
        {
            builder.Append(parts[i]);
        }
        return builder.ToString();
    }
}
