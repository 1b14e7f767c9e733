/// <summary>
/// The missions table's task_subtype. A mission for getting a car has a subtype of its own,
/// outside these values.
/// </summary>
public enum MissionType
{
    GameCount = 1,
    AD,
    Combine,
    FlyBox,
    Kill,
    Rank,
    DistanceGame,
    CollectCoin,
    DistanceGameMove,
    DistanceGameKill
}
