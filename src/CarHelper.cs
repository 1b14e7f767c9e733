/*
 * Computes coin income from the seated cars and picks random car drops and free seats, all from
 * PlayerData's seat list and level. GetCarEarn applies the shared percent bonus per car,
 * GetCarEarnPerSecond sums it over occupied seats, and GetCarEarnSpeed and GetOfflineReward build
 * on that sum. Seat queries only look at the first GetSeatCount(PlayerLevel) seats, so SeatList
 * must hold at least that many entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CarHelper : SingletonBase<CarHelper>
{
    #region 车辆数据

    /// <summary>
    /// 获得汽车最终(包含金币加成)的产出速度
    /// </summary>
    /// <returns></returns>
    public decimal GetCarEarnSpeed()
    {
        decimal count = GetCarEarnPerSecond();
        // 加成百分比
        decimal speed = 1 + (decimal)SingletonBase<PlayerData>.Instance.EarnCoinSpeed;
        // EarnCoinSpeed stacks on top of the per-car percent bonus; at 1 the total doubles.
        return count * speed;
    }

    /// <summary>
    /// 获得每秒的金币产出数量
    /// </summary>
    /// <returns></returns>
    public decimal GetCarEarnPerSecond()
    {
        decimal sum = 0;
        int length = PositionData.Instance.GetSeatCount(SingletonBase<PlayerData>.Instance.PlayerLevel);
        List<SeatParam> seatList = SingletonBase<PlayerData>.Instance.SeatList;
        for (int i = 0; i < length; i++)
        {
            var seat = seatList[i];
            // A seat still holding a box earns nothing even if a car id is set.
            if (seat.carId > 0 && seat.boxId == 0)
            {
                sum += GetCarEarn(seat.carId);
            }
        }
        return sum;
    }

    /// <summary>
    /// 通过离线时间获得离线奖励
    /// </summary>
    /// <param name="offlineTime"></param>
    /// <returns></returns>
    public decimal GetOfflineReward(int offlineTime)
    {
        decimal totalReward = 0;
        // Integer division drops any partial minute.
        int minute = offlineTime / 60;
        // 每分钟的金额
        decimal earnMinute = GetCarEarnPerSecond() * 60;
        // 获得表格中的数据
        List<OfflineReward> list = SingletonBase<OfflineRewardData>.Instance.GetOfflineRewardList();
        for (int i = 0; i < list.Count; i++)
        {
            OfflineReward item = list[i];
            int beforeTime = item.minTime;
            int nextTime = item.maxTime;
            float multiple = item.multiple;
            // Tiers are read in list order and the loop stops at the first tier starting at or
            // after the offline minutes, so the table must be ascending. Example with tiers 0-60
            // x1, 60-120 x0.5, 120-240 x0.2 and 125 minutes: 60 + 30 + 1 = 91 minutes' worth of
            // earnMinute.
            if (minute <= beforeTime)
            {
                break;
            }

            float time = 0;
            if (minute >= nextTime)
            {
                time = (nextTime - beforeTime);
            }
            else
            {
                time = (minute - beforeTime);
            }
            decimal offlineCoin = earnMinute * (decimal) time * (decimal)multiple;
            totalReward += offlineCoin;
        }

        return totalReward;
    }

    /// <summary>
    /// 获得某辆车的产出数量
    /// </summary>
    /// <param name="carId"></param>
    /// <returns></returns>
    public decimal GetCarEarn(int carId)
    {
        decimal percent = GetEarnCoinPercent();
        return SingletonBase<CarData>.Instance.GetOutPutGoldSecond(carId) * percent;
    }

    /// <summary>
    /// 获得增益百分比（不包含离线收益）
    /// </summary>
    /// <returns></returns>
    public decimal GetEarnCoinPercent()
    {
         return 1 + (decimal)SingletonBase<PlayerData>.Instance.TurnEarnCoinPercent + (decimal)SingletonBase<PlayerData>.Instance.ShopEarnCoinPercent;
    }
    #endregion
    /// <summary>
    /// 获得车辆
    /// </summary>
    /// <param name="isAds">是否是广告获得，不是：就是免费获得</param>
    /// <returns></returns>
    public int GetFreeDropCarId(bool isAds)
    {
        List<int> weightList = null;
        List<int> levelList = null;
        int maxCarLevelId = SingletonBase<PlayerData>.Instance.MaxCarId;
        // 打开车辆免费的2个车箱
        if (isAds)
        {
            // 广告ID
            weightList = SingletonBase<AdsCarData>.Instance.GetRandomWeightList(maxCarLevelId);
            levelList = SingletonBase<AdsCarData>.Instance.GetRandomLevelList(maxCarLevelId);
        }
        else
        {
            // 免费ID
            weightList = SingletonBase<FreeCarData>.Instance.GetRandomWeightList(maxCarLevelId);
            levelList = SingletonBase<FreeCarData>.Instance.GetRandomLevelList(maxCarLevelId);
        }

        int weightSum = 0;
        for (int i = 0; i < weightList.Count; i++)
        {
            weightSum += weightList[i];
        }

        // 获得随机值
        int random = UnityEngine.Random.Range(0,weightSum);
        int runningWeight = 0;
        for (int i = 0; i < weightList.Count; i++)
        {
            runningWeight += weightList[i];
            if (random < runningWeight)
            {
                return levelList[i];
            }
        }

        return -1;
    }

    /// <summary>
    /// 获取当前没有车辆的车位
    /// </summary>
    /// <returns></returns>
    public List<int> GetNoHaveCarSeatList()
    {
        List<int> seatIsNull = new List<int>();
        // 位置数量
        int length = PositionData.Instance.GetSeatCount(SingletonBase<PlayerData>.Instance.PlayerLevel);
        List<SeatParam> seatList = SingletonBase<PlayerData>.Instance.SeatList;
        for (int i = 0; i < length; i++)
        {
            // A seat counts as free only when it has neither a car nor a box.
            if (seatList[i].carId == 0 && seatList[i].boxId == 0)
            {
                seatIsNull.Add(i);
            }
        }

        return seatIsNull;
    }

    /// <summary>
    /// 获得空的车位数量
    /// </summary>
    /// <returns></returns>
    public int GetNoHaveCarsLength()
    {
        return GetNoHaveCarSeatList().Count;
    }

    public int GetRandomSeatIndex()
    {
        List<int> seatIsNull = GetNoHaveCarSeatList();
        // Callers must ensure at least one free seat; with an empty list index 0 is out of range
        // and throws.
        int random = UnityEngine.Random.Range(0, seatIsNull.Count);
        return seatIsNull[random];
    }
}
