/*
 * A jewel shop panel that, on Init, spawns one JewelItem from "UIPool" into itemContainer for each
 * JewelData row, and closes through UIManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class JewelPanel : BasePanel
{
    public RectTransform itemContainer;
    private PathologicalGames.SpawnPool uiPool;
    public override void Init()
    {
        base.Init();
        uiPool = PathologicalGames.PoolManager.Pools["UIPool"];
        int dataRow = SingletonBase<JewelData>.Instance.GetDataRow();
        // Row indices are 1-based and run from 1 up to GetDataRow inclusive; a row count of zero
        // spawns nothing.
        for(int i = 1;i<= dataRow; i++)
        {
            Transform tran = uiPool.Spawn("JewelItem",itemContainer);
            // Resets scale after the item is parented into the container.
            tran.localScale = Vector3.one;
            tran.GetComponent<JewelItem>().Init(i);
        }
    }

    public override void Show()
    {
        base.Show();
    }

    public void CloseOnClick()
    {
        MonoSingletonBase<UIManager>.Instance.HidePanel();
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
    }
}
