/*
 * Reads per-car values from the CarData table by row id. Several getters pick between two column
 * sets using BuildSetting switches. CarUnlockTpye chooses the name and icon columns, and
 * CoinCreatTpye chooses the buy, add, output and sell gold columns. TestType.A reads the plain
 * column and any other value reads the column ending in 2. Money values are parsed as decimal with
 * the invariant culture.
 */
using UnityEngine;
using System.Globalization;

public class CarData : ICSVData<CarData>
{
    public CarData()
    {
        InitData("CarData");
    }

    public float getSpeed(int id)
    {
        // The invariant culture reads a cell such as "1.5" with a dot decimal point, whatever the
        // device locale.
        return float.Parse(GetProperty("speed", id), CultureInfo.InvariantCulture);
    }

    public float getControl(int id)
    {
        return float.Parse(GetProperty("control", id), CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Unlike the other getters, this one takes the row id as a string.
    /// </summary>
    public string GetName(string Id)
    {
        string propName = BuildSetting.Instance.CarUnlockTpye == TestType.A ? "name" : "name2";
        return GetProperty(propName, Id);
    }

    public string GetIcon(int id)
    {
        string propName = BuildSetting.Instance.CarUnlockTpye == TestType.A ? "icon" : "icon2";
        return GetProperty(propName, id);
    }

    public int GetUnLockBuyGoldLevel(int id)
    {
        return GetPropertyToInt("unlock_buy_gold_level", id);
    }

    public decimal GetBuyGold(int id)
    {
        string propName = BuildSetting.Instance.CoinCreatTpye == TestType.A ? "buy_gold" : "buy_gold2" ;
        // decimal keeps large gold amounts exact where float would round them.
        return decimal.Parse(GetProperty(propName, id), CultureInfo.InvariantCulture);
    }

    public float GetAddGold(int id)
    {
        string propName = BuildSetting.Instance.CoinCreatTpye == TestType.A ? "add_gold" : "add_gold2";
        return GetPropertyToFloat(propName, id);
    }

    public int GetUnLockBuyDiamondLevel(int id)
    {
        return GetPropertyToInt("unlock_buy_diamond_level", id);
    }

    public int GetBuyDiamond(int id)
    {
        return GetPropertyToInt("buy_diamond", id);
    }

    public int GetBonusCarLevel(int id)
    {
        return GetPropertyToInt("bonusCar_level", id);
    }

    /// <summary>
    /// Per-second output is kept separate from the per-tick output read by GetOutputGold.
    /// </summary>
    public decimal GetOutPutGoldSecond(int id)
    {
        string propName = BuildSetting.Instance.CoinCreatTpye == TestType.A ? "output_gold_second" : "output_gold_second2";
        return decimal.Parse(GetProperty(propName, id), CultureInfo.InvariantCulture);
    }

    public int GetMergeExp(int id)
    {
        return GetPropertyToInt("merge_exp", id);
    }

    public int GetGoldInterval(int id)
    {
        return GetPropertyToInt("gold_interval", id);
    }

    /// <summary>
    /// 获得每次产币收益(离线的时候用)
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public decimal GetOutputGold(int id)
    {
        string propName = BuildSetting.Instance.CoinCreatTpye == TestType.A ? "output_gold" : "output_gold2";
        return decimal.Parse(GetProperty(propName, id), CultureInfo.InvariantCulture);
    }
    public decimal GetSellGold(int id)
    {
        string propName = BuildSetting.Instance.CoinCreatTpye == TestType.A ? "sell_gold" : "sell_gold2";
        return decimal.Parse(GetProperty(propName, id), CultureInfo.InvariantCulture);
    }


}
