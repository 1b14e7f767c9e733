/*
 * Keeps the player's mission progress in PlayerData up to date. Init sizes the progress and claim
 * lists to 83 slots and clears daily missions on a new day. The check methods add to, or raise,
 * the counter of every mission of a given subtype. After each update they fire a per-mission
 * "MissionCheck" event so listening rows redraw, then save. Car-obtained and car-combined events
 * are routed into the same counting path.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 任务检查
/// </summary>
public class MissionCheckMgr : MonoSingletonBase<MissionCheckMgr>
{
    /// <summary>
    /// Number of mission slots; mission id n lives at index n - 1 in both lists, so ids must fall
    /// between 1 and 83.
    /// </summary>
    const int MissionCount = 83;
    public override void Init()
    {
        EventManager.Add<int>("GetNewCar", GetNewCarEvent);
        EventManager.Add("CombieNewCar", CombieNewCarEvent);

        MissionInfoParam infoData = SingletonBase<PlayerData>.Instance.GetMissionInfo();
        // A save with no counts is rebuilt from scratch; the claim list is cleared too, so both
        // end at 83 entries.
        if(infoData.countList.Count < 1)
        {
            infoData.countList.Clear();
            infoData.finishStateList.Clear();
            for(int i = 0;i < MissionCount;i++)
            {
                infoData.countList.Add(0);
                infoData.finishStateList.Add(false);
            }
        }
        else if(infoData.countList.Count < MissionCount)
        {
            // Pads a shorter saved list with zero counts and unclaimed flags, e.g. 80 saved
            // entries get 3 new ones in each list.
            int addCount = MissionCount - infoData.countList.Count;
            for(int i = 0;i < addCount;i++)
            {
                infoData.countList.Add(0);
                infoData.finishStateList.Add(false);
            }
        }
        if(!Util.IsSameDay(DateTime.Now, Util.TimeStamp2DateTime(infoData.lastRefreshMissonTS)))
        {
            // Only task type 1 missions are reset on a new day; all others keep their progress
            // across days.
            List<int> ids = SingletonBase<MissionData>.Instance.GetIdListByTaskType(1);
            for(int i = 0; i < ids.Count; i++)
            {
                int index = ids[i] - 1;
                infoData.countList[index] = 0;
                infoData.finishStateList[index] = false;
            }
            infoData.lastRefreshMissonTS = Util.DateTime2TimeStamp(DateTime.Now);
            SingletonBase<PlayerData>.Instance.SaveData();
        }
    }
    /// <summary>
    /// 检查任务完成度
    /// </summary>
    public void CheckMission(MissionType mType,int addCount = 1)
    {
        MissionInfoParam infoData = SingletonBase<PlayerData>.Instance.GetMissionInfo();
        List<int> ids = SingletonBase<MissionData>.Instance.GetIdListByTaskSubType((int)mType);
        for(int i = 0,max = ids.Count;i < max;i++)
        {
            int index = ids[i] - 1;
            // Counts accumulate, e.g. three calls with addCount 1 raise the counter by 3.
            infoData.countList[index] += addCount;
            EventManager.Trigger("MissionCheck" + ids[i]);
        }
        SingletonBase<PlayerData>.Instance.SaveData();
    }
    /// <summary>
    /// 检查距离任务完成度
    /// </summary>
    public void CheckDisctanceMission(MissionType mType,int addCount = 1)
    {
        MissionInfoParam infoData = SingletonBase<PlayerData>.Instance.GetMissionInfo();
        List<int> ids = SingletonBase<MissionData>.Instance.GetIdListByTaskSubType((int)mType);
        for (int i = 0, max = ids.Count; i < max; i++)
        {
            int index = ids[i] - 1;
            // Keeps the best value rather than summing, e.g. a stored 300 with addCount 250 stays
            // 300, while 400 replaces it.
            if (infoData.countList[index] < addCount)
            {
                infoData.countList[index] = addCount;
            }          
            EventManager.Trigger("MissionCheck" + ids[i]);
        }
        SingletonBase<PlayerData>.Instance.SaveData();
    }

    /// <summary>
    /// 获得新车
    /// </summary>
    private void GetNewCarEvent(int carId)
    {
        int missionType = SingletonBase<MissionData>.Instance.GetSubTypeByCarId(carId);
        // -1 means the car matches no mission subtype, so nothing is counted.
        if (missionType == -1)
        {
            return;
        }
        CheckMission((MissionType)missionType);
    }

    /// <summary>
    /// 拼装新车成功
    /// </summary>
    private void CombieNewCarEvent()
    {
        CheckMission(MissionType.Combine);
    }
}
