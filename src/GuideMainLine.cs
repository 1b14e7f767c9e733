/// <summary>
/// The tutorial levels, compared with PlayerData.GameLevel (levels 0 to 4 are the guide).
/// </summary>
public enum GuideMainLine
{
    DragTut,
    FlipTut,
    PerfectTut,
    FilpGuide,
    PerfectGuide
}
