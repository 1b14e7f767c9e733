/*
 * Floating income label: shows the formatted amount, rises to local Y 100 in 0.5 s, then despawns
 * itself into the UIPool.
 */
using DG.Tweening;
using PathologicalGames;
using TMPro;
using UnityEngine;

public class EarnItem : MonoBehaviour
{
    public TextMeshProUGUI countText;
    private SpawnPool uiPool;

    public void Init(decimal count)
    {
        uiPool = PoolManager.Pools["UIPool"];
        countText.text = "+$"+Util.Format(count);
        transform.DOLocalMoveY(100, 0.5f).OnComplete(Recycle);
    }

    void Recycle()
    {
        uiPool.Despawn(transform);
    }
}
