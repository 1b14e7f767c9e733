/// <summary>
/// Stored in SeatParam.boxId, where 0 means no box, so every value is at least 1.
/// </summary>
public enum CarBoxType
{
    Free = 1,
    Car,
    Shop,
    Rich
}
