/// <summary>
/// Values of PlayerData.GameMode. The timed race (mode 2) is written as the number 2 where used.
/// </summary>
public static class GameMode
{
    public const int LevelMode = 0;
    public const int EndLessMode = 1;
}
