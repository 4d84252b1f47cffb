/// <summary>
/// State of the running mission, shared by GamePlay, Timer, ShootChecker and the FPS kit's scripts.
/// GamePlay.Start clears the flags and Level sets the level's values.
/// </summary>
public static class GameConstantLocal
{
    public static bool timesUp, isEnd, gameOver, levelClear, TargetEscaped, bulletFired;
    public static bool killGoodCivilian, killerKilledCivilian, zoomed, youKilledAlly, enemyKilledAlly;

    /// <summary>
    /// Seconds left in the mission.
    /// </summary>
    public static float timer;

    /// <summary>
    /// killsCount is the number of kills still needed; the level is won when it reaches 0.
    /// </summary>
    public static int killsCount, BuletsGiven, SelectedLevel, kills, headshots;
}
