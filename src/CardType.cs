/// <summary>
/// CardData's type column: 1 is the income card; any other type is the discount card.
/// </summary>
public enum CardType
{
    Buff = 1
}
