/// <summary>
/// (int) indexes ApplicationSettings.farClipPlaneArr.
/// </summary>
public enum DevicesQualityLevel
{
    UnKnow,
    High
}
