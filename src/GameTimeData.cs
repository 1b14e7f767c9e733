/// <summary>
/// Converts a time, distance or coin score into a row id by comparing it against thresholds in rows
/// 1 to 23, and reads each row's multiple and Exceed values.
/// </summary>
public class GameTimeData : ICSVData<GameTimeData>
{
    public GameTimeData()
    {
        InitData("GameTimeData");
    }

    public int getIdByTime(int time)
    {
        for (int i = 1; i < 24; i++)
        {
            // Returns the row before the first threshold above the time. With 30 and 60 at rows 1
            // and 2, a time of 45 gives 1 and a time of 10 gives 0; a time at or past every
            // threshold gives 23.
            if (time < GetPropertyToInt("Time", i))
            {
                return i - 1;
            }
        }
        return 23;
    }


    public int getIdByDistance(int dis)
    {
        for (int i = 1; i < 24; i++)
        {
            if (dis < GetPropertyToInt("Meter", i))
            {
                return i - 1;
            }
        }
        return 23;
    }


    public float getNum(int id)
    {
        return GetPropertyToFloat("multiple", id);
    }

    public int getRank(int id)
    {
        return GetPropertyToInt("Exceed", id);
    }

    public int getIdByCoin(int coin)
    {

        for (int i = 1; i < 24; i++)
        {
            if (coin < GetPropertyToInt("Coin", i))
            {
                return i - 1;
            }
        }
        return 23;
    }
}
