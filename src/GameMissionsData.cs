/*
 * Reads mission rows by id. GetMissions returns three distinct ids drawn from 1 to 6, and
 * GetReward splits a Reward cell on '|' into ints.
 */
using UnityEngine;
using System.Collections.Generic;


public class GameMissionsData : ICSVData<GameMissionsData>
{
    public GameMissionsData()
    {
        InitData("GameMissionsData");
    }

    public string GetDesc(int id)
    {
        return GetProperty("Desc",id);
    }
    public int GetType(int id)
    {
        return GetPropertyToInt("Type", id);
    }

    public int GetGetNum(int id)
    {
        return GetPropertyToInt("GetNum", id);
    }

    public int[] GetReward(int id)
    {
        return ConvertTool.StringToAnyTypeArray<int>(GetProperty("Reward", id), '|');
    }

    public List<int> GetMissions()
    {
        List<int> list = new List<int>();
        for (int i = 0; i < 3; i++)
        {
            // The int Random.Range excludes its top bound, so 7 gives ids 1 to 6. A repeat steps i
            // back and draws again.
            var rdmValue = UnityEngine.Random.Range(1, 7);
            bool isDuplicate = false;
            for(int j=0;j< list.Count; j++)
            {
                if(rdmValue == list[j])
                {
                    isDuplicate = true;
                }
            }
            if(isDuplicate)
            {
                i -= 1;
            }
            else
            {
                list.Add(rdmValue);
            }

        }
        return list;
    }
}
