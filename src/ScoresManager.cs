/// <summary>
/// 本关的得分。
/// </summary>
public static class ScoresManager
{
    /// <summary>
    /// Only AddPoints changes it within this class, and it starts at 0.
    /// </summary>
    public static int CurrentPoints { get; private set; }

    public static void AddPoints(int points)
    {
        CurrentPoints += points;
    }
}
