/// <summary>
/// day is 0, the default value of a DayAndNightType; night is 1.
/// </summary>
public enum DayAndNightType
{
    day,
    night
}
