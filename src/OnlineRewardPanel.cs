/*
 * Shows six online-time reward rows spawned from the "UIPool" pool, along with a running
 * online-time clock. Init must run before Show so the pool reference is set. Each Show despawns
 * the old rows, spawns rows for ids 1 to 6 and sorts them. The clock updates through
 * PlayerData.OnlineTimeChange only between Show and Hide.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using TMPro;

public class OnlineRewardPanel : BasePanel
{
    public GameObject content;
    public TextMeshProUGUI timeText;
    private List<OnlineRewardItem> itemList = new List<OnlineRewardItem>();
    private SpawnPool uiPool;

    public static OnlineRewardPanel Instance;
 
    public override void Init()
    {
        base.Init();
        Instance = this; 
        uiPool = PoolManager.Pools["UIPool"];    
    }

    public override void Show()
    {
        base.Show();
        SingletonBase<PlayerData>.Instance.OnlineTimeChange+=OnlineTimeChange;
        SetData();
    }
    public override void Hide()
    {
        SingletonBase<PlayerData>.Instance.OnlineTimeChange -= OnlineTimeChange;
        base.Hide();
    }

    private void SetData()
    {
        if (itemList.Count > 0)
        {
            // Exactly six rows are despawned, matching the fixed count spawned below.
            for (int i = 0; i < 6; i++)
            {
                uiPool.Despawn(itemList[i].transform);
            }
        }
        
        itemList.Clear();
        for (int i=0;i< 6;i++)
        {
            Transform itemGo = uiPool.Spawn("OnlineRewardItem");
            itemGo.SetParent(content.transform);
            // Rows are scaled to 0.9 rather than 1.
            itemGo.localScale = new Vector3(0.9f,0.9f,0.9f);
            itemGo.gameObject.SetActive(true);
            itemGo.GetComponent<OnlineRewardItem>().SetData(i+1);
            itemList.Add(itemGo.GetComponent<OnlineRewardItem>());
        }
        SortList();
    }

    private void OnlineTimeChange(int time)
    {
        // The event passes the online time in seconds, which Util.SecondsToTimeStr turns into
        // display text.
        timeText.text = Util.SecondsToTimeStr(time);
    }

    /// <summary>
    /// Unclaimed rows (isReward 0) come first and claimed rows last, each group ordered by id.
    /// Sibling indexes are then set so the display follows that order. Rows also call this after
    /// being claimed.
    /// </summary>
    public void SortList()
    {
        itemList.Sort((a, b) =>
        {
            int resType = a.isReward.CompareTo(b.isReward);
            if (resType != 0)
            {
                return resType;
            }
            return a.index.CompareTo(b.index);
        });
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].transform.SetSiblingIndex(i);
        }
    }

    public void CloseBtnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        UIManager.Instance.HidePanel();
    }
}
