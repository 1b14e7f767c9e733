/*
 * Builds two AI ranking tables of fifteen rows each: level rows use ids 1 to 15 and distance rows
 * use ids 16 to 30 of the AIData table. RefreshList fills four lists held on the PlayerData
 * singleton with random unique names and random base counts. Both getters call it first when their
 * own name list is empty. Each getter then takes a row's name either from the table or from those
 * stored names, depending on the IsChange cell, and adds AddCount times the RankDay value to the
 * stored base count.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIData : ICSVData<AIData>
{
    public AIData()
    {
        InitData("AIData");
    }

    public string GetName(int id)
    {
        // Chinese builds read Name_CN; every other language reads Name_EN.
        string propName = BuildSetting.Instance.languageType == LanguageType.Chinese ? "Name_CN" : "Name_EN";
        return GetProperty(propName, id);
    }

    public int GetBaseCount(int id)
    {
        // The BaseCount cell holds two bounds split by '|'. The int overload of Random.Range
        // excludes its top bound, so the +1 makes both bounds inclusive: "100|200" yields 100 to
        // 200.
        string[] bounds = GetProperty("BaseCount", id).Split('|');

        return Random.Range(int.Parse(bounds[0]), int.Parse(bounds[1]) + 1);
    }

    public int GetAddCount(int id)
    {
        return GetPropertyToInt("AddCount", id);
    }

    public string GetIsChange(int id)
    {
        return GetProperty("IsChange", id);
    }

    public List<RankPlayerInfo> GetLevelAIInfo()
    {
        if (SingletonBase<PlayerData>.Instance.LevelRankNameList.Count <= 0)
        {
            RefreshList();
        }

        List<RankPlayerInfo> list = new List<RankPlayerInfo>();

        // RankDay scales the growth: a base count of 120, AddCount 5 and RankDay 3 give 120 + 5 *
        // 3 = 135.
        int addDay = SingletonBase<PlayerData>.Instance.RankDay;
        for (int id = 1; id < 16; id++)
        {
            RankPlayerInfo infoItem = new RankPlayerInfo();
            // Rows whose IsChange is "1" take the stored random name at index id - 1; other rows
            // keep their fixed table name.
            if (GetIsChange(id) == "1")
            {

                infoItem.name = SingletonBase<PlayerData>.Instance.LevelRankNameList[id - 1];
            }
            else
            {
                infoItem.name = GetName(id);
            }
            infoItem.count = SingletonBase<PlayerData>.Instance.LevelRankCountList[id - 1] + GetAddCount(id) * addDay;
            infoItem.isPlayer = false;
            list.Add(infoItem);
        }
        return list;
    }

    public List<RankPlayerInfo> GetDistanceAIInfo()
    {
        if (SingletonBase<PlayerData>.Instance.DistanceRankNameList.Count <= 0)
        {
            RefreshList();
        }

        List<RankPlayerInfo> list = new List<RankPlayerInfo>();

        int addDay = SingletonBase<PlayerData>.Instance.RankDay;
        // Distance rows are ids 16 to 30, so id - 16 maps them to list indexes 0 to 14.
        for (int id = 16; id < 31; id++)
        {
            RankPlayerInfo infoItem = new RankPlayerInfo();
            if (GetIsChange(id) == "1")
            {
                infoItem.name = SingletonBase<PlayerData>.Instance.DistanceRankNameList[id - 16];
            }
            else
            {
                infoItem.name = GetName(id);
            }

            infoItem.count = SingletonBase<PlayerData>.Instance.DistanceRankCountList[id - 16] + GetAddCount(id) * addDay;
            infoItem.isPlayer = false;
            list.Add(infoItem);
        }
        return list;
    }

    public void RefreshList()
    {
        SingletonBase<PlayerData>.Instance.LevelRankNameList.Clear();
        SingletonBase<PlayerData>.Instance.LevelRankCountList.Clear();
        SingletonBase<PlayerData>.Instance.DistanceRankNameList.Clear();
        SingletonBase<PlayerData>.Instance.DistanceRankCountList.Clear();

        // A pass that draws a name already in the list steps i back, so the loop ends only once
        // ten distinct names are held; the name table must offer at least ten.
        for (int i = 0; i < 10; i++)
        {
            string name = SingletonBase<PlayerNameData>.Instance.getRandomName();
            bool isRepeat = false;
            for (int j = 0; j < SingletonBase<PlayerData>.Instance.LevelRankNameList.Count; j++)
            {
                if (name == SingletonBase<PlayerData>.Instance.LevelRankNameList[j])
                {
                    isRepeat = true;
                    break;
                }
            }
            if (isRepeat)
            {
                i--;
            }
            else
            {
                SingletonBase<PlayerData>.Instance.LevelRankNameList.Add(name);
            }
        }
        for (int i = 0; i < 10; i++)
        {
            string name = SingletonBase<PlayerNameData>.Instance.getRandomName();
            bool isRepeat = false;
            for (int j = 0; j < SingletonBase<PlayerData>.Instance.DistanceRankNameList.Count; j++)
            {
                if (name == SingletonBase<PlayerData>.Instance.DistanceRankNameList[j])
                {
                    isRepeat = true;
                    break;
                }
            }
            if (isRepeat)
            {
                i--;
            }
            else
            {
                SingletonBase<PlayerData>.Instance.DistanceRankNameList.Add(name);
            }
        }
        // Base counts are rolled for all fifteen rows of each table, so both count lists hold
        // fifteen entries, indexed 0 to 14.
        for (int i = 0; i < 15; i++)
        {
            SingletonBase<PlayerData>.Instance.LevelRankCountList.Add(GetBaseCount(i + 1));
            SingletonBase<PlayerData>.Instance.DistanceRankCountList.Add(GetBaseCount(i + 16));
        }
    }

}
