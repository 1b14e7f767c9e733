/// <summary>
/// Reads a grid group's block ids from columns block1 to block15, stopping at the first empty or
/// null cell.
/// </summary>
public class GridGroupData : ICSVData<GridGroupData>
{
    public GridGroupData()
    {
        InitData("GridGroupData");
    }

    public int[] GetBlockArr(int id)
    {
        int count = 15;
        for (int i = 0; i < 15; i++)
        {
            if (GetProperty("block" + (i + 1), id) == "" || GetProperty("block" + (i + 1), id)==null)
            {
                // If block1 to block4 hold values and block5 is empty, count is 4 and any later
                // columns are ignored.
                count = i;
                break;
            }
        }
        int[] blockArr = new int[count];
        for (int i = 0; i < count; i++)
        {
            blockArr[i] = int.Parse(GetProperty("block" + (i + 1), id));
        }
        return blockArr;
    }
}
