/*
 * Shows the player's coin and jewel totals in a top bar, keeps them in step with PlayerData
 * through its CoinChange and JewelChange events, and plays reward icons that fly into the bar.
 * OnEnable reads the current totals, subscribes both handlers and fetches the shared "UIPool"
 * spawn pool that the two animation methods need. OnDisable unsubscribes the handlers. Coin
 * changes are written straight to the label, while jewel changes count up with a one-second tween.
 * The ad buttons record which currency was asked for in rewardType, so the shared ad callback can
 * pass it on to the reward panel.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class InfoBar : MonoBehaviour
{
    public TextMeshProUGUI coinTxt;

    public TextMeshProUGUI jewelTxt;

    public Transform coinTransfrom;
    public Transform jewelTransform;
    public decimal coinCount;
    public int jewelCount;
    /// <summary>
    /// Assigned in OnEnable, and both animation methods spawn from it, so they depend on the bar
    /// having been enabled first.
    /// </summary>
    private PathologicalGames.SpawnPool pool;
    /// <summary>
    /// 1 means coins and 2 means jewels; a click handler sets it before the ad starts, and
    /// VideoCallback reads it back.
    /// </summary>
    private int rewardType;
    private void Awake()
    {
        RectTransform rect = GetComponent<RectTransform>();
        // Uses a fixed position that is 90 units down on devices Util.IsIphoneXDevice reports, and
        // 65 units down on all others.
        if (Util.IsIphoneXDevice())
        {
            rect.position = new Vector3(0, -90, 0);
        }
        else
        {
            rect.position = new Vector3(0, -65, 0);
        }
    }
    private void OnEnable()
    {
        coinCount = SingletonBase<PlayerData>.Instance.Coin;
        coinTxt.text = Util.Format(coinCount);
        jewelCount = SingletonBase<PlayerData>.Instance.Jewel;
        jewelTxt.text = Util.Format(jewelCount);
        // These subscriptions are removed in OnDisable, so repeated enable and disable cycles do
        // not stack handlers on PlayerData.
        SingletonBase<PlayerData>.Instance.CoinChange += CoinChange;
        SingletonBase<PlayerData>.Instance.JewelChange += JewelChange;
        pool = PathologicalGames.PoolManager.Pools["UIPool"];

    }

    private void OnDisable()
    {
        SingletonBase<PlayerData>.Instance.CoinChange -= CoinChange;
        SingletonBase<PlayerData>.Instance.JewelChange -= JewelChange;
    }

    public void CoinChange(decimal coin)
    {
        // Unlike the jewel label, the coin label jumps straight to the new value with no tween.
        coinTxt.text = Util.Format(coin);
    }

    public void JewelChange(int jewel)
    {
        // Tweens the jewelCount field from its current value to the new total over one second and
        // reformats the label on each update, so a change from 10 to 40 counts up through the
        // values in between.
        DOTween.To(()=> jewelCount, x=> jewelCount = x, jewel, 1f).OnUpdate(()=> { 
            jewelTxt.text = Util.Format(jewelCount);
        });
    }

    public void PlayGetJewelAnimation(Vector3 pos,bool isAdd = false)
    {
        // Spawns 5 icons for a normal reward and 15 when isAdd is set.
        int count = 5;
        if (isAdd)
        {
            count = 15;
        }
        float randomRange = 50f;
        for (int i = 0; i < count; i++)
        {
            Transform jewelTran = pool.Spawn("JewelIcon");
            jewelTran.SetParent(transform);
            // Each icon starts within 50 units of pos on both x and y, at zero scale.
            Vector3 tranPos = pos + new Vector3(UnityEngine.Random.Range(-randomRange, randomRange), UnityEngine.Random.Range(-randomRange, randomRange), 0);
            jewelTran.position = tranPos;
            jewelTran.localScale = Vector3.zero;
            Sequence s = DOTween.Sequence();
            // Each icon grows to full size over a random 0.2 to 0.5 s, then flies to the bar's
            // jewel icon in 0.4 s, so icons arrive staggered between 0.6 and 0.9 s.
            s.Append(jewelTran.DOScale(1.0f, UnityEngine.Random.Range(0.2f, 0.5f)));
            s.Append(jewelTran.DOMove(jewelTransform.position,0.4f));
            s.OnComplete(() => {
                // Returns the icon to the pool and moves it back under the pool's transform, so it
                // no longer sits under this bar.
                pool.Despawn(jewelTran);
                jewelTran.SetParent(pool.transform);
            });
            
        }
        // A separate half-second timer starts the diamond particle at the bar's jewel icon, just
        // before the earliest icon can arrive.
        Sequence se = DOTween.Sequence();
        se.AppendInterval(0.5f);
        se.OnComplete(() => {
            MonoSingletonBase<SceneParticleController>.Instance.PlayParticle("UI_Diamond", jewelTransform.position, 2, jewelTransform);
        });
       
    }

    public void PlayGetCoinAnimation(Vector3 pos, bool isAdd = false)
    {
        int count = 5;
        if (isAdd)
        {
            // Mirrors the jewel animation but uses 25 icons for isAdd and flies them to the coin
            // icon; its timer uses AppendCallback instead of OnComplete, yet still fires after 0.5
            // s.
            count = 25;
        }
        float randomRange = 50f;
        for (int i = 0; i < count; i++)
        {
            Transform coinTran = pool.Spawn("CoinIcon");
            coinTran.SetParent(transform);
            Vector3 tranPos = pos + new Vector3(UnityEngine.Random.Range(-randomRange, randomRange), UnityEngine.Random.Range(-randomRange, randomRange), 0);
            coinTran.position = tranPos;
            coinTran.localScale = Vector3.zero;
            Sequence s = DOTween.Sequence();
            s.Append(coinTran.DOScale(1.0f, UnityEngine.Random.Range(0.2f, 0.5f)));
            s.Append(coinTran.DOMove(coinTransfrom.position, 0.4f));
            s.OnComplete(() => {
                pool.Despawn(coinTran);
                coinTran.SetParent(pool.transform);
            });

        }
        Sequence se = DOTween.Sequence();
        se.AppendInterval(0.5f);
        se.AppendCallback(() => {
            MonoSingletonBase<SceneParticleController>.Instance.PlayParticle("UI_Gold", coinTransfrom.position, 2, coinTransfrom);    
        });

    }


    //广告奖励

    public void GetCoinClick()
    {
        rewardType = 1;
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        MonoSingletonBase<AdManager>.Instance.PlayerAD(AdType.GetCurrencyCoin, VideoCallback);
        CollectInfoEvent.SendEvent(CollectEventType.AD_CoinBar_Click);
    }

    public void GetJewelClick()
    {
        rewardType = 2;
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        MonoSingletonBase<AdManager>.Instance.PlayerAD(AdType.GetCurrencyJewel, VideoCallback);
        CollectInfoEvent.SendEvent(CollectEventType.AD_JewelBar_Click);
    }

    /// <summary>
    /// A true result opens GetCurrencyPanel, set up for the currency chosen by the latest click;
    /// any other result shows a localized failure tip. isLoadFail is not read here.
    /// </summary>
    void VideoCallback(bool result, bool isLoadFail)
    {
        if (result)
        {
            //设置数据
            GetCurrencyPanel.Instance.SetData(rewardType);
            MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.GetCurrencyPanel);
        }
        else
        {
            //提示获取失败
            TipsPanel.Instance.ShowTips(SingletonBase<LanguageData>.Instance.GetText("Tips14"));
        }
    }
}
