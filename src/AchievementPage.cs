/*
 * Builds a list of achievement entries (missions whose task type is 2) from pooled "MissionItem"
 * objects and keeps it ordered by state and then id. Init spawns one item per id and calls
 * SetData, which binds each item to its id. Show later calls RefreshData, which only re-reads each
 * item's state. Both passes resize the container to 110 units per entry and reorder sibling
 * indices so the on-screen order follows the sorted list.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class AchievementPage : BasePage
{
    public Transform container;
    private SpawnPool uiPool;
    private List<MissionItem> itemList = new List<MissionItem>();

    public override void Init()
    {
        base.Init();
        uiPool = PoolManager.Pools["UIPool"];
        // One item is spawned per achievement id; SetData and RefreshData below rely on itemList
        // holding at least as many entries as this list.
        List<int> ids = SingletonBase<MissionData>.Instance.GetIdListByTaskType(2);
        for (int i = 0; i < ids.Count; i++)
        {
            Transform missionItem = uiPool.Spawn("MissionItem");
            missionItem.SetParent(container);
            missionItem.localScale = Vector3.one;
            missionItem.gameObject.SetActive(true);
            MissionItem item = missionItem.GetComponent<MissionItem>();
            itemList.Add(item);
        }
        SetData();
    }

    /// <summary>
    /// Scans each item's last computed state, so the answer is only as current as the most recent
    /// SetData or RefreshData.
    /// </summary>
    public bool HasCanGet()
    {
        for(int i = 0,max = itemList.Count;i < max;i++)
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

    void SetData()
    {
        List<int> ids = SingletonBase<MissionData>.Instance.GetIdListByTaskType(2);
        for (int i = 0; i < ids.Count; i++)
        {
            // Items are still in spawn order here, so item i receives the i-th id; after the sort
            // below, list order no longer matches the id list.
            itemList[i].Init(ids[i]);
        }
        RectTransform rectTransform = container.GetComponent<RectTransform>();
        // Height is 110 per entry, e.g. 6 achievements give 660.
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, 110 * ids.Count);
        // Orders by the state enum first, then by id, e.g. two items in the same state put id 3
        // before id 7; the loop after it makes sibling indices mirror this order.
        itemList.Sort((MissionItem a, MissionItem b) => {
            int value = a.missionState.CompareTo(b.missionState);
            if( value != 0)
            {
                return value;
            }
            return a.id.CompareTo(b.id);
        });
        for(int i = 0;i < itemList.Count;i++)
        {
            itemList[i].transform.SetSiblingIndex(i);
        }
    }
/// <summary>
    /// 刷新数据
    /// </summary>
    public  void RefreshData()
    {
        List<int> ids = SingletonBase<MissionData>.Instance.GetIdListByTaskType(2);
        for (int i = 0; i < ids.Count; i++)
        {
            // Each item already holds its own id from Init, so this only re-reads data by
            // position; it does not rebind ids or add listeners.
            itemList[i].SetData();
        }
        RectTransform rectTransform = container.GetComponent<RectTransform>();
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, 110 * ids.Count);
        itemList.Sort((MissionItem a, MissionItem b) => {
            int value = a.missionState.CompareTo(b.missionState);
            if (value != 0)
            {
                return value;
            }
            return a.id.CompareTo(b.id);
        });
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].transform.SetSiblingIndex(i);
        }
    }

}
