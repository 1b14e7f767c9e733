/// <summary>
/// GameMissionsData's Type column. Rank (1) finishes at a place of GetNum or better; the others
/// add up to GetNum.
/// </summary>
public enum GameMissionsType
{
    Rank = 1,
    File,
    Kill
}
