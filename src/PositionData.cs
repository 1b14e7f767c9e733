using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The seat grid of the main screen: 4 seats at player level 1 and one more each level up to 12 at
/// level 9. Seats fill rows of three from the top, 200 units apart across and 190 down, in
/// SeatPanel's local space, so each seat's 90-unit pick circle stays apart from the others.
/// </summary>
public class PositionData : SingletonBase<PositionData>
{
    public const int MaxSeatLevel = 9;

    public int GetSeatCount(int level)
    {
        return Mathf.Clamp(level, 1, MaxSeatLevel) + 3;
    }

    public List<Vector2> GetPositionList(int level)
    {
        var list = new List<Vector2>();
        for (int i = 0; i < GetSeatCount(level); i++)
        {
            list.Add(new Vector2((i % 3 - 1) * 200f, 285f - i / 3 * 190f));
        }
        return list;
    }
}
