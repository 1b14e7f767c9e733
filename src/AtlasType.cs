/// <summary>
/// Each value names its atlas under Resources/Atlas/.
/// </summary>
public enum AtlasType
{
    UIAtlas,
    CarAtlas
}
