/// <summary>
/// Road prefab names by grid id; only ResourcesManager's preload reads it.
/// </summary>
public class GridResData : ICSVData<GridResData>
{
    public GridResData()
    {
        InitData("GridResData");
    }

    public string GetGridResName(string id)
    {
        return GetProperty("ResName", id);
    }
}
