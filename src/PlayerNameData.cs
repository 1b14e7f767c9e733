/*
 * Draws random player names from the PlayerNameData table. getNameArr returns count distinct names
 * from the PlayerName column, and getRandomName returns one name, using the PlayerName_en column
 * on English builds.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerNameData : ICSVData<PlayerNameData>
{
    public PlayerNameData()
    {
        InitData("PlayerNameData");
    }

    public List<string> getNameArr(int count)
    {
        List<string> list = new List<string>();
        for (int i=0;i<count; i++)
        {
            // The int Random.Range excludes the top bound. With DataRow 50 this draws ids 1 to 50.
            int nameId = UnityEngine.Random.Range(1, DataRow + 1);
            string name = GetProperty("PlayerName", nameId);
            bool isRepeat = false;
            for (int j=0;j<list.Count;j++ )
            {
                if (list[j]==name)
                {
                    // A repeat steps i back so the slot is drawn again. count must not exceed the
                    // number of distinct names in the column, or the loop cannot finish.
                    i--;
                    isRepeat = true;
                }
            }
            if(!isRepeat)
            {
                list.Add(name);
            }
        }
        return list;
    }


    public string getRandomName()
    {
        string nameKey = "PlayerName";
        if (BuildSetting.Instance.languageType == LanguageType.English)
        {
            nameKey = nameKey + "_en";
        }

        // Draws ids 1 to DataRow; with DataRow 100 that is ids 1 to 100.
        return GetProperty(nameKey, Random.Range(1, DataRow + 1));
    }
}
