/*
 * Queues panels to open automatically and shows them one at a time. CheckAutoPanel runs the
 * offline, sign-in and lottery checks in that order, and each check may append a deferred show
 * action plus its PanelType. ShowPanel opens the front entry and removes it. If the guide check
 * returns true, ShowPanel opens nothing from the queue. The type list stops the offline and
 * sign-in panels from being queued twice.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class AutoShowPanel : MonoSingletonBase<AutoShowPanel>
{
    private int checkShowLotteryCount = 0;
    /// <summary>
    /// This list and showPanelTypeList stay index-aligned, because every Add and RemoveAt changes
    /// both, so the type at index 0 names the action at index 0.
    /// </summary>
    private List<Action> showPanelActionList = new List<Action>();
    private List<PanelType> showPanelTypeList = new List<PanelType>();

    public override void Init()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void CheckAutoPanel()
    {
        ShowOfflinePanel();
        CheckSignInPanel();
        CheckLotteryPanel();
    }

    /// <summary>
    /// Returns true when the guide took over or a queued panel was shown, and false only when the
    /// queue is empty. Each call shows at most one panel.
    /// </summary>
    public bool ShowPanel()
    {
        if( GuidePanel.Instance.CheckGuide())
        {
            return true;
        }
        if (showPanelActionList.Count < 1)
        {
            return false;
        }

        var execute = showPanelActionList[0];
        showPanelActionList.RemoveAt(0);
        showPanelTypeList.RemoveAt(0);
        execute();
        return true;
    }

    public bool CheckSignInPanel()
    {
        if (showPanelTypeList.Contains(PanelType.SignInPanel))
        {
            return false;
        }

        long signTime = SingletonBase<PlayerData>.Instance.GetPlayerInfo().lastDailySignTS;
        if (!Util.IsSameDay(DateTime.Now,
                Util.TimeStamp2DateTime(signTime)) && SingletonBase<PlayerData>.Instance.PlayerLevel >= 3)
        {
            showPanelActionList.Add(() => { MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.SignInPanel); });
            showPanelTypeList.Add(PanelType.SignInPanel);
            return true;
        }

        return false;
    }

    public bool ShowOfflinePanel()
    {
        if (showPanelTypeList.Contains(PanelType.OfflinePanel))
        {
            return false;
        }

        if (SingletonBase<PlayerData>.Instance.OfflineTS == 0)
            return false;
        int offlineTime =
            (int)(Util.DateTime2TimeStamp(System.DateTime.Now) - SingletonBase<PlayerData>.Instance.OfflineTS);
        // OfflineTS is cleared even when the gap is under 120 seconds and nothing is queued, so
        // the offline time is used up on the first check.
        SingletonBase<PlayerData>.Instance.OfflineTS = 0;
        if (offlineTime >= 120)
        {
            showPanelActionList.Add(() =>
            {
                OfflinePanel.Instance.SetData(
                    SingletonBase<CarHelper>.Instance.GetOfflineReward(offlineTime));
                MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.OfflinePanel);
            });
            showPanelTypeList.Add(PanelType.OfflinePanel);
            return true;
        }
        return false;
    }

    private void CheckLotteryPanel()
    {
        if (SingletonBase<PlayerData>.Instance.GameLevel <= 4)
        {
            return;
        }

        if (MonoSingletonBase<UIManager>.Instance.curUIPanelType != PanelType.MainPanel)
        {
            return;
        }

        checkShowLotteryCount++;
        // Only every third qualifying check queues the lottery, at counts 3, 6, 9 and so on.
        if (checkShowLotteryCount % 3 == 0)
        {
            showPanelActionList.Add(() => { MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.LotteryPanel); });
            showPanelTypeList.Add(PanelType.LotteryPanel);
        }
    }
}
