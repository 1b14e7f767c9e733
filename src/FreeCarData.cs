/*
 * Reads up to five random weights and five random levels for each free-car row.
 */
using System.Collections.Generic;
public class FreeCarData : ICSVData<FreeCarData>
{
    public FreeCarData()
    {
        InitData("FreeCarData");
    }

    public List<int> GetRandomWeightList(int id)
    {
        List<int> list = new List<int>();
        for (int i = 1; i <= 5; i++)
        {
            // The suffix is built as "0" + i, so the columns run from random_weight_01 to
            // random_weight_05. Cells that read as -1 are left out, so the list can hold fewer
            // than five entries.
            int cur = GetPropertyToInt("random_weight_0" + i, id);
            if(cur != -1)
            {
                list.Add(cur);
            }
        }
        return list;
    }

    public List<int> GetRandomLevelList(int id)
    {
        List<int> list = new List<int>();
        for (int i = 1; i <= 5; i++)
        {
            int cur = GetPropertyToInt("random_level_0" + i, id);
            if (cur != -1)
            {
                list.Add(cur);
            }
        }
        return list;
    }
}
