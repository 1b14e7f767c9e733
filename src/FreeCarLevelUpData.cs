/*
 * Reads the freelevelup_chance integer for one row of the FreeCarLevelUpData table.
 */
using UnityEngine;

public class FreeCarLevelUpData : ICSVData<FreeCarLevelUpData>
{
    public FreeCarLevelUpData()
    {
        InitData("FreeCarLevelUpData");
    }

    public int GetChance(int id)
    {
        return GetPropertyToInt("freelevelup_chance", id);
    }
}
