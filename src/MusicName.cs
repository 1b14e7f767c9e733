/// <summary>
/// Two named values, BGM1 and BGM2, numbered 0 and 1.
/// </summary>
public enum MusicName
{
    BGM1,
    BGM2
}
