using System;
using Newtonsoft.Json;
using UnityEngine;

public class Notification : MonoSingletonBase<Notification>
{
    private string[] noti_Keys = new string[3]
    {
        "Notification1",
        "Notification2",
        "Notification3"
    };

    public override void Init()
    {
        // Keeps this object across scene loads; renaming drops the "(Singleton)" name a created
        // instance gets.
        DontDestroyOnLoad(this.gameObject);
        this.gameObject.name = "Notification";
    }

    /// <summary>
    /// Going to the background (which a phone does before it closes the game) starts the time
    /// away and saves the player's progress and settings.
    /// </summary>
    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            PlayerData.Instance.OfflineTS = Util.DateTime2TimeStamp(DateTime.Now);
            PlayerData.Instance.SaveData();
            SettingData.Instance.SaveData();
        }
    }
}
