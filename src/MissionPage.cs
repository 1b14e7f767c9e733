/*
 * Lists missions of task type 1 as pooled MissionItem rows under the container, ordered by mission
 * state and then by id. Init caches the "UIPool" pool and builds the list at once, so HasCanGet
 * can answer the panel's red-point check before the page is ever shown. Show rebuilds the list.
 * Each build despawns the old rows, spawns one row per id, sizes the container, and then sorts
 * both the list and the sibling order so the display follows the sort.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;
using TMPro;

public class MissionPage : BasePage
{
   public Transform container;

    private List<MissionItem> itemList = new List<MissionItem>();
    private SpawnPool uiPool;
    public override void Init()
    {
        base.Init();
        uiPool = PoolManager.Pools["UIPool"];
        SetData();
    }

    /// <summary>
    /// Returns true as soon as any current row is in the CanGet state and false on an empty list,
    /// so it reflects only the rows from the latest build.
    /// </summary>
    public bool HasCanGet()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].missionState == MissionState.CanGet)
            {
                return true;
            }
        }
        return false;
    }

    public override void Show()
    {
        base.Show();
        RefreshData();
    }

    private void SetData()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            uiPool.Despawn(itemList[i].transform);
        }
        itemList.Clear();
        List<int> idList= SingletonBase<MissionData>.Instance.GetIdListByTaskType(1);
        for (int i = 0; i < idList.Count; i++)
        {
            Transform itemGo = uiPool.Spawn("MissionItem");
            itemGo.SetParent(container);
            itemGo.localScale = Vector3.one;
            itemGo.gameObject.SetActive(true);
            MissionItem itemTemp = itemGo.GetComponent<MissionItem>();
            // Init receives the mission id here. The sort below reads each row's missionState and
            // id, so both must be set before sorting.
            itemTemp.Init(idList[i],true);
            itemList.Add(itemTemp);
        }
        RectTransform trans = container.GetComponent<RectTransform>();
        // Each mission row is 110 units tall, so 7 missions give a height of 770.
        trans.sizeDelta = new Vector2(trans.sizeDelta.x, 110 * idList.Count);
        // Lower missionState values come first, and ties are broken by ascending id. The actual
        // order therefore depends on how MissionState's values are declared.
        itemList.Sort((a, b) =>
        {
            int resType = a.missionState.CompareTo(b.missionState);
            if (resType != 0)
            {
                return resType;
            }
            return a.id.CompareTo(b.id);
        });
        // Setting sibling indexes to the sorted positions makes the hierarchy order, and so the
        // on-screen order, match the sorted list.
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].transform.SetSiblingIndex(i);
        }
    }
    public void RefreshData()
    {      
        for (int i = 0; i < itemList.Count; i++)
        {
            uiPool.Despawn(itemList[i].transform);
        }
        itemList.Clear();
        List<int> idList = SingletonBase<MissionData>.Instance.GetIdListByTaskType(1);
        for (int i = 0; i < idList.Count; i++)
        {        
            Transform itemGo = uiPool.Spawn("MissionItem");
            itemGo.SetParent(container);
            itemGo.localScale = Vector3.one;
            itemGo.gameObject.SetActive(true);
            MissionItem itemTemp = itemGo.GetComponent<MissionItem>();
            // Rows are filled through the item's own parameterless SetData rather than Init with
            // an id. The sort below uses whatever id and missionState each row then holds.
            itemTemp.SetData();
            itemList.Add(itemTemp);
        }
        RectTransform trans = container.GetComponent<RectTransform>();
        trans.sizeDelta = new Vector2(trans.sizeDelta.x, 110 * idList.Count);
        itemList.Sort((a, b) =>
        {
            int resType = a.missionState.CompareTo(b.missionState);
            if (resType != 0)
            {
                return resType;
            }
            return a.id.CompareTo(b.id);
        });
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].transform.SetSiblingIndex(i);
        }
    }

}
