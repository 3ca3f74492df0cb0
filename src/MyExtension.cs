using UnityEngine;

/// <summary>
/// Number formats and small GameObject helpers.
/// </summary>
public static class MyExtension
{
    static readonly string[] units = { "", "K", "M", "B", "T", "P", "E", "Z", "Y", "aa" };

    /// <summary>
    /// From a thousand on, the amount in its unit with at most digits decimals: 1234567 gives
    /// 1.23M, 950 gives 950.
    /// </summary>
    public static string FormatNum(this decimal num, int digits)
    {
        int unit = 0;
        while (System.Math.Abs(num) >= 1000 && unit < units.Length - 1)
        {
            num /= 1000;
            unit++;
        }
        return decimal.Round(num, digits).ToString("0." + new string('#', digits)) + units[unit];
    }

    /// <summary>
    /// Metres below 1000 (123m), kilometres from there (1.23km).
    /// </summary>
    public static string DistanceToString(this float distance)
    {
        if (distance < 1000)
        {
            return ((int)distance) + "m";
        }
        return ((decimal)distance / 1000).FormatNum(2) + "km";
    }

    public static T GetOrAddComponent<T>(this GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }
}
