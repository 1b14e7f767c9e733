/*
 * Starts a rewarded ad by showing the current scene's wait panel. In test mode it counts a
 * successful view at once; otherwise it passes the ad type and callback to AndroidManager, whose
 * AdsCallBack reports the result and hides the panel.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdManager : MonoSingletonBase<AdManager>
{
    public override void Init()
    {
        // Keeps the manager available after scene loads.
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// 播放广告
    /// </summary>
    public void PlayerAD(AdType adType, Action<bool,bool> callback = null)
    {
        // MainScene uses UIManager and every other scene uses GameUIManager, and the code that
        // hides the panel chooses with the same scene test.
        if (SceneManager.GetActiveScene().name == "MainScene")
        {
            UIManager.Instance.ShowWaitPanel();
        }
        else
        {
            GameUIManager.Instance.ShowWaitPanel();
        }

        if (BuildSetting.Instance.IsTestMode)
        {
            if (callback != null)
            {
                //广告任务
                MissionCheckMgr.Instance.CheckMission(MissionType.AD, 1);
                SingletonBase<PlayerData>.Instance.AdCount++;
                SingletonBase<PlayerData>.Instance.DayAdCount++;

                callback(true,false);

                if (SceneManager.GetActiveScene().name == "MainScene")
                {
                    UIManager.Instance.HideWaitPanel();
                }
                else
                {
                    GameUIManager.Instance.HideWaitPanel();
                }
            }

            return;
        }
        AndroidManager.Instance.ShowAds(adType, callback);
    }

    public void SendPointType(AdPointType pointType)
    {
        AndroidManager.Instance.SendPointType(pointType);
    }

}
