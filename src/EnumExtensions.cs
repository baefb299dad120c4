public static class EnumExtensions
{
    /// <summary>
    /// True when value is one of values, e.g. playerState.In(PlayerState.Dash, PlayerState.Skill).
    /// </summary>
    public static bool In<T>(this T value, params T[] values)
    {
        return System.Array.IndexOf(values, value) >= 0;
    }
}
