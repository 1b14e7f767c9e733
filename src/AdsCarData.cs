/*
 * Reads, for one row id of the AdsCarData table, a list of random weights and a list of random
 * levels.
 */
using System.Collections.Generic;

public class AdsCarData : ICSVData<AdsCarData>
{
    public AdsCarData()
    {
        InitData("AdsCarData");
    }

    public List<int> GetRandomWeightList(int id)
    {
        List<int> data = new List<int>();
        // Columns _01 to _05 are read in order and -1 entries are skipped, so weights 10, -1, 30,
        // -1, -1 give [10, 30], and the list may be empty.
        for (int i = 1; i <= 5; i++)
        {
            int value = GetPropertyToInt(string.Format("random_weight_0{0}", i), id);
            if (value != -1)
            {
                data.Add(value);
            }
        }

        return data;
    }

    public List<int> GetRandomLevelList(int id)
    {
        List<int> data = new List<int>();
        for (int i = 1; i <= 5; i++)
        {
            int value = GetPropertyToInt(string.Format("random_level_0{0}", i), id);
            if (value != -1)
            {
                data.Add(value);
            }
        }

        return data;
    }
}
