/// <summary>
/// Riders with a race bonus, by their 0-based slot in PlayerData.CharactorList.
/// </summary>
public enum ActorType
{
    Coin = 3,
    Jewel = 5
}
