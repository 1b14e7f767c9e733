/*
 * Holds an ad callback and turns a result string into callback flags, ad counters, resumed music
 * and a hidden wait panel, while the other platform calls have empty bodies.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IOSManager : MonoSingletonBase<IOSManager>
{
    private Action<bool, bool> adsAction;

    public override void Init()
    {
        DontDestroyOnLoad(this.gameObject);
        gameObject.name = "IOSManager";
    }

    public void SendEvent(string eventName, string eventParam)
    {
    }

    /// <summary>
    /// Clears any stored callback, so a later result only updates the counters and the UI.
    /// </summary>
    public void ShowAds(AdType adsType)
    {
        adsAction = null;
    }

    public void ShowAds(AdType adsType, Action<bool,bool> adsCB)
    {
        adsAction = adsCB;
    }


    public void SendPointType(AdPointType pointType)
    {
    }

    public void AdsCallBack(string result)
    {
        if (result.CompareTo("Success") == 0)
        {
            SingletonBase<PlayerData>.Instance.DayAdCount++;
            SingletonBase<PlayerData>.Instance.AdCount++;
            //广告任务
            MissionCheckMgr.Instance.CheckMission(MissionType.AD, 1);
            if (adsAction != null)
            {
                adsAction(true, false);
            }
        }
        else if (result.CompareTo("LoadFail") == 0)
        {
            // A load failure passes (true, true) here, where AndroidManager passes (false, true);
            // any other string gives (false, false).
            if (adsAction != null)
            {
                adsAction(true, true);
            }
        }
        else
        {
            if (adsAction != null)
            {
                adsAction(false, false);
            }
        }

        // Music resumes before the wait panel is hidden, whatever the result.
        AudioManager.Instance.UnPauseMusic();
        if (SceneManager.GetActiveScene().name == "MainScene")
        {
            UIManager.Instance.HideWaitPanel();
        }
        else
        {
            GameUIManager.Instance.HideWaitPanel();
        }
    }

    public void ShowIOSToast(string title, string message)
    {
    }

    public void Vibrate(int style)
    {
    }
}
