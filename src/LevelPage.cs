/*
 * Works like the distance ranking but reads RankPanel.Instance.levelList. Init caches the "UIPool"
 * spawn pool. Each Show despawns the old rows, spawns ten pooled MainRankItem rows ranked 1 to 10,
 * and sizes the container to fit them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class LevelPage : BasePage
{
    public Transform container;

    private List<MainRankItem> itemList = new List<MainRankItem>();
    private SpawnPool uiPool;
    public override void Init()
    {
        base.Init();
        uiPool = PoolManager.Pools["UIPool"];
    }

    public override void Show()
    {
        base.Show();
        RefreshData();
    }

    public void RefreshData()
    {
        if (itemList.Count > 0)
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                uiPool.Despawn(itemList[i].transform);
            }
            itemList.Clear();
        }
        List<RankPlayerInfo> list = RankPanel.Instance.levelList;

        // The count is fixed at ten, so a levelList with fewer than ten entries makes list[i]
        // throw.
        for (int i = 0; i < 10; i++)
        {
            Transform itemTran = uiPool.Spawn("MainRankItem");
            itemTran.SetParent(container);
            itemTran.localScale = Vector3.one;
            itemTran.gameObject.SetActive(true);
            MainRankItem item = itemTran.GetComponent<MainRankItem>();
            item.Init(i + 1, list[i]);
            itemList.Add(item);
        }
        RectTransform trans = container.GetComponent<RectTransform>();
        // Rows are 80 units each, so ten rows set the container height to 800.
        trans.sizeDelta = new Vector2(trans.sizeDelta.x, 80 * itemList.Count);
    }
}
