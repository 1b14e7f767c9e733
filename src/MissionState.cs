/// <summary>
/// MissionPage sorts rows in this order, and (int) picks the matching child of the item's button.
/// </summary>
public enum MissionState
{
    CanGet,
    UnFinish,
    HasGet
}
