/*
 * Grants either coins or jewels with a single button press, with no ad involved. SetData must run
 * before the button is pressed: it stores the reward type, fixes the coin amount and picks the
 * icon. RewardBtnOnclick credits PlayerData and starts the same fly-then-close animation as the ad
 * reward panel, hiding the panel after one second.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GetCurrencyPanel : BasePanel
{
    public static GetCurrencyPanel Instance;
    public TextMeshProUGUI numTxt;
    public Image iconImage;

    public Transform btnTran;
    public GameObject videoIcon;
    public GameObject btnText;

    private int rewardType = 0;

    /// <summary>
    /// Captured in SetData so the amount credited matches the number displayed, even if the earn
    /// rate changes afterwards.
    /// </summary>
    private decimal coinCount;
    private int jewelCount = 10;
    public override void Init()
    {
        base.Init();
        Instance = this;
    }

    public override void Show()
    {
        base.Show();
    }

    public void SetData(int type)
    {
        rewardType = type;

        // Only 1 means coins; every other value, including the default 0, gives jewels.
        if (type == 1)
            //金币
        {
            iconImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "jinbid");
            coinCount = SingletonBase<CarHelper>.Instance.GetCarEarnPerSecond() * 120;
            numTxt.text = Util.Format(coinCount);
            CollectInfoEvent.SendEvent(CollectEventType.AD_CoinBar);
        }
        else
        {
            //钻石
            iconImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "baoshid");
            numTxt.text = jewelCount.ToString();
            CollectInfoEvent.SendEvent(CollectEventType.AD_JewelBar);
        }
        iconImage.SetNativeSize();
    }

    public void RewardBtnOnclick()
    {
        // Guards against a second press crediting twice during the one-second close delay.
        if (isClick) return;
        isClick = true;

        AudioManager.Instance.PlaySound(SoundName.umenucl01);

        AnimationGetAward(true);
        if (rewardType == 1)
        {
            SingletonBase<PlayerData>.Instance.Coin += coinCount;
        }
        else
        {
            SingletonBase<PlayerData>.Instance.Jewel += jewelCount;
        }
    }


    private void AnimationGetAward(bool isAdd)
    {
        InfoBar infoBar = transform.GetComponentInChildren<InfoBar>();
        if (infoBar != null)
        {
            if (rewardType == 1)
            {
                infoBar.PlayGetCoinAnimation(btnTran.transform.position, isAdd);
            }
            else
            {
                infoBar.PlayGetJewelAnimation(btnTran.transform.position, isAdd);
            }
        }
        Sequence sequence = DOTween.Sequence();
        sequence.PrependInterval(1);
        sequence.AppendCallback(() =>
        {
            UIManager.Instance.HidePanel();
        });

        AudioManager.Instance.PlaySound(SoundName.GetAward);
    }
}
