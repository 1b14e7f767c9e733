/// <summary>
/// The race scenes, cast from the 1-based PlayerData.GameScene; each names its Prefabs/ folder.
/// West is the timed race's scene (mode 2).
/// </summary>
public enum SceneType
{
    City = 1,
    Forest,
    Cave,
    Beach,
    West
}
