/*
 * Looks up level-up rows by id in the table the ICSVData base loads as UserLevelData.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.Globalization;

/// <summary>
/// 关卡升级数据
/// </summary>
public class UserLevelData : ICSVData<UserLevelData>
{
    public UserLevelData()
    {
        InitData("UserLevelData");
    }

    public int GetLevelUpExp(int id)
    {
        return GetPropertyToInt("level_up_exp", id);
    }

    public decimal GetLevelUpReward(int id)
    {
        // Parsed with the invariant culture, so 1.5 reads the same in any locale; a non-numeric
        // value throws.
        return decimal.Parse(GetProperty("level_up_reward", id), CultureInfo.InvariantCulture);
    }
    public int GetDiamondReward(int id)
    {
        return GetPropertyToInt("reward_diamond", id);
    }
}
