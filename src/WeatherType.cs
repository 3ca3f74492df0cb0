/// <summary>
/// Weathers of a drive; CarChallengeControl casts 0 to 4 to them.
/// </summary>
public enum WeatherType
{
    normal,
    night,
    rain,
    snow,
    wind
}
