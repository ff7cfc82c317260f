/// <summary>
/// Counters of the level being played, shown on the game over and win screens.
/// </summary>
public static class GlobalStats
{
    public static int LevelKillsCounter;
    public static int KillstreakCounter;
    public static int WeaponsCollectedCounter;
    public static int HealsUsedCounter;
    public static int RagesUsedCounter;
}
