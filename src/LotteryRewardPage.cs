/*
 * Displays and grants one lottery reward: Show pops the page in, fills text and icon from
 * LotteryData by the item's id, applies the reward by item.type, saves PlayerData and logs the
 * result; Hide shrinks the page away and then deactivates it.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LotteryRewardPage : MonoBehaviour
{
    public TextMeshProUGUI descText;
    public TextMeshProUGUI numText;
    public Image icon;

    public void Show(LotteryItem item, BuyType buyType)
    {
        gameObject.SetActive(true);
        // Killing running tweens first stops an unfinished Hide from deactivating the page after
        // it reopens.
        transform.DOKill();
        transform.localEulerAngles = Vector3.zero;
        transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
        descText.SetText(SingletonBase<LanguageData>.Instance.GetText(SingletonBase<LotteryData>.Instance.GetHintText(item.id)));
        icon.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, SingletonBase<LotteryData>.Instance.GetIcon(item.id));
        icon.SetNativeSize();
        int num = SingletonBase<LotteryData>.Instance.GetRewardNum(item.id);
        
        switch (item.type)
        {
            case 1:
                decimal outputSpeed = SingletonBase<CarHelper>.Instance.GetCarEarnPerSecond();
                // 产出速度 * 乘数 等于产出数量
                decimal coin = outputSpeed * 3600 * num;
                SingletonBase<PlayerData>.Instance.Coin += coin;
                numText.gameObject.SetActive(true);
                numText.text = Util.Format(coin);
                break;
            case 2:
                SingletonBase<PlayerData>.Instance.CarBoxNum += num;
                EventManager.Trigger("JudgeDropRichCar");
                numText.gameObject.SetActive(false);
                break;
            case 3:
                // Types 3 and 4 set a fixed boost and add num to its time counter: EarnCoinSpeed 1
                // doubles GetCarEarnSpeed, and TurnEarnCoinPercent 4 adds 4 to each car's percent
                // bonus.
                SingletonBase<PlayerData>.Instance.EarnCoinSpeed = 1;
                SingletonBase<PlayerData>.Instance.EarnCoinSpeedTime += num;
                numText.gameObject.SetActive(false);
                break;
            case 4:
                SingletonBase<PlayerData>.Instance.TurnEarnCoinPercent = 4;
                SingletonBase<PlayerData>.Instance.TurnEarnCoinPercentTime += num;
                numText.gameObject.SetActive(false);
                break;
            case 5:
                SingletonBase<PlayerData>.Instance.Jewel += num;
                numText.gameObject.SetActive(true);
                numText.text = num.ToString();
                break;
        }
        icon.transform.localScale = new Vector3(item.scale,item.scale,item.scale);
        SingletonBase<PlayerData>.Instance.SaveData();
        // item.id is a string here and must parse as an integer, or int.Parse throws.
        TipsPanel.Instance.MarkShowHintId(int.Parse(item.id));
        AudioManager.Instance.PlaySound(SoundName.GetAward);
        CollectInfoEvent.SendEvent(CollectEventType.TurnTable, "BuyType", buyType.ToString(),"Reward", SingletonBase<LotteryData>.Instance.GetHintText(item.id));
    }

    public void Hide()
    {
        transform.DOKill();
        transform.DOScale(Vector3.zero, 0.2f).OnComplete(()=>gameObject.SetActive(false));
    }

    public void GetOnClick()
    {
        Hide();
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
    }
}
