/*
 * Counts play time in 20-second steps and sends a GameTime event when the total reaches 20, 40,
 * 60, 120, 360, 600 or 1200 seconds; Init must run before Update.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimeManager : MonoSingletonBase<TimeManager>
{
    private float gameTime;//当前游戏时长
    private int totalTime;//总游戏时长
    private List<int> timeList;//上报时间点

    public override void Init()
    {
        DontDestroyOnLoad(this.gameObject);
        this.gameObject.name = "TimeManager";

        gameTime = 0;
        totalTime = 0;
        timeList = new List<int>() { 20, 40, 60, 120, 360, 600, 1200 };
    }

    // Update is called once per frame
    void Update()
    {
        gameTime += Time.deltaTime;
        if (gameTime >= 20)//20秒更新一次
        {
            // Resetting to zero drops any overshoot past 20, so the counted total can trail real
            // play time slightly.
            gameTime = 0;
            totalTime += 20;
            if (timeList.Contains(totalTime))
            {
                CollectInfoEvent.SendEvent(CollectEventType.GameTime, new[] { "GameTime", totalTime.ToString() });
            }
        }
    }
}
