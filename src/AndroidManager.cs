/*
 * Sends ad, event and vibration calls to the current Android activity and turns ad result strings
 * back into the caller's callback. ShowAds stores the callback, then either calls the activity's
 * ShowAds or sends a VideoAD event, depending on the build's ad test type. AdsCallBack later turns
 * the result into callback flags, updates the ad counters and hides the wait panel that AdManager
 * showed. Init has to run before the activity calls, since they use the object it fetches.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AndroidManager : MonoSingletonBase<AndroidManager>
{
    /// <summary>
    /// Holds one pending callback at a time: a new ShowAds replaces it, and AdsCallBack leaves it
    /// set, so a later result string goes to the same callback.
    /// </summary>
    private Action<bool, bool> adsAction;

    AndroidJavaClass androidJC;
    AndroidJavaObject androidJO;

    public override void Init()
    {
        DontDestroyOnLoad(this.gameObject);
        gameObject.name = "AndroidManager";
        androidJC = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        androidJO = androidJC.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public void SendEvent(string eventName, string eventParam)
    {
        try
        {
            androidJO.Call("SendEvent", eventName, eventParam);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    public void ShowAds(AdType adsType, Action<bool,bool> adsCB)
    {
        adsAction = adsCB;
        try
        {

            if (BuildSetting.Instance.AdSentType == TestType.A)
            {
                androidJO.Call("ShowAds", adsType.ToString());
            }
            else
            {
                this.SendEvent("Advertisement", "VideoAD");
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            // No ad can be shown, so the stored callback is answered as a failed load.
            AdsCallBack("LoadFail");
        }
    }

    public void ShowBanner(AdType adsType, PanelType panelType)
    {
    }

    public void SendPointType(AdPointType pointType)
    {
    }

    public void AdsCallBack(string result)
    {
        // Only "Success" counts a view and gives (true, false). "LoadFail" gives (false, true) and
        // any other string gives (false, false). A null result throws at CompareTo.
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
            if (adsAction != null)
            {
                adsAction(false, true);
            }
        }
        else
        {
            if (adsAction != null)
            {
                adsAction(false, false);
            }
        }

        if (SceneManager.GetActiveScene().name == "MainScene")
        {
            UIManager.Instance.HideWaitPanel();
        }
        else
        {
            GameUIManager.Instance.HideWaitPanel();
        }
    }

    public void Vibrate(int style)
    {
        try
        {
            androidJO.Call("Vibrate", style);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

}
