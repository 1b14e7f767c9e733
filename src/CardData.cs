/*
 * Reads card rows from the CardData table. The numeric columns use int.Parse or long.Parse with
 * the current culture, so a blank or non-numeric cell throws a FormatException.
 */
using UnityEngine;


public class CardData : ICSVData<CardData>
{
    public CardData()
    {
        InitData("CardData");
    }

    public string GetName(int id)
    {
        return GetProperty("name", id);
    }

    public string GetDesc(int id)
    {
        return GetProperty("desc", id);
    }

    public int GetLevel(int Id)
    {
        return int.Parse( GetProperty("level", Id));
    }

    /// <summary>
    /// This int overload sits beside object.GetType(); a call with no argument still reaches the
    /// inherited method.
    /// </summary>
    public int GetType(int Id)
    {
        return int.Parse(GetProperty("type", Id));
    }

    public int GetValue(int Id)
    {
        return int.Parse(GetProperty("value", Id));
    }

    public long GetPrice(int Id)
    {
        return long.Parse(GetProperty("price", Id));
    }

    public int GetCostType(int id)
    {
        return int.Parse(GetProperty("cost", id));
    }

    public string GetIcon(int Id)
    {
        return GetProperty("icon",Id);
    }

}
