/*
 * Represents one car row in the shop. Init fills in the picture and name and subscribes to
 * PlayerData and EventManager changes. MaxCarIdChange then chooses how the car can be obtained,
 * based on the highest car owned, and SetCoinCount prices coin purchases from base gold, growth
 * per purchase and the current discount. BuyOnClick pays and hands the car to SeatPanel, while
 * VideoOnClick plays an ad and VideoCallBack grants the car; this starts a 180-second window in
 * which the bonus row switches to coin buying.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ShopItem : MonoBehaviour
{
    public Image carImage;
    public Image iconImage;
    public TextMeshProUGUI numberText;
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI countText;
    public TextMeshProUGUI discountText;
    public GameObject btnBuy;
    public GameObject btnVideo;
    public GameObject unLock;
    public GameObject discount;

    private int index;
    private BuyType buyType;
    private decimal coinCost;
    private int jewelCost;

    /// <summary>
    /// Lets the ad click event be sent once per enabling of the row; OnEnable sets it again.
    /// </summary>
    bool isSendEvent;

    public void Init(int index)
    {
        this.index = index;
        this.numberText.text = index.ToString();
        carImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.CarAtlas, CarData.Instance.GetIcon(index));
        carImage.SetNativeSize();
        nameText.text = LanguageData.Instance.GetTextByLanguage(CarData.Instance.GetName(index.ToString()), SettingData.Instance.Language);
        // Evaluated once before subscribing, so the row is correct straight away.
        MaxCarIdChange(PlayerData.Instance.MaxCarId);
        PlayerData.Instance.MaxCarIdChange += MaxCarIdChange;
        PlayerData.Instance.BuyCarDiscountChange += BuyCarDiscountChange;
        // The event name carries the row index, for example CarBuyCount3 for the third car.
        EventManager.Add($"CarBuyCount{index}", CarBuyCountChange);
        EventManager.Add<int>("MaxCarIdChange", MaxCarIdChange);
    }

    private void OnEnable()
    {
        isSendEvent = true;
    }

    void MaxCarIdChange(int maxCarId)
    {
        int bonusCarLevel = CarData.Instance.GetBonusCarLevel(maxCarId);
        int unLockBuyGoldLevel = CarData.Instance.GetUnLockBuyGoldLevel(maxCarId);
        int unLockBuyDiamondLevel = CarData.Instance.GetUnLockBuyDiamondLevel(maxCarId);

        // Example: with gold unlock level 5 and diamond level 8, rows 1–5 are coin, 6–8 jewel and
        // 9 onward locked; the bonus car level then switches its row to video.
        buyType = BuyType.Unlock;
        if (index <= unLockBuyGoldLevel)
        {
            buyType = BuyType.Coin;
        }
        else if (index <= unLockBuyDiamondLevel)
        {
            buyType = BuyType.Jewel;
        }

        if (index == bonusCarLevel)
        {
            buyType = BuyType.Video;
            VideoTimeChange();

            // Tells CarPanel to scroll to this row the next time it is shown.
            EventManager.Trigger<int>("PosYChange", index);
        }

        btnBuy.SetActive((buyType == BuyType.Coin) || buyType == BuyType.Jewel);
        btnVideo.SetActive(buyType == BuyType.Video);
        unLock.SetActive(buyType == BuyType.Unlock);

        // Recomputes the coin price; SetCoinCount does nothing unless the type is Coin.
        BuyCarDiscountChange(PlayerData.Instance.BuyCarDiscount);

        if (buyType == BuyType.Jewel)
        {
            iconImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "jewel");
            jewelCost = CarData.Instance.GetBuyDiamond(index);
            countText.text = jewelCost.ToString();
        }

        // Cars above the highest owned id are drawn in black.
        carImage.color = (index <= PlayerData.Instance.MaxCarId) ? Color.white : Color.black;
    }

    void VideoTimeChange()
    {
        // Seconds since the last free-car video, using the same timestamp helper as VideoOnClick.
        double deltaTime = Util.DateTime2TimeStamp(DateTime.Now) - PlayerData.Instance.VideoFreeCarGetTS;

        // Within the 180-second window the bonus row is sold for coins and MainPanel gets the
        // seconds left, for example 180 - 45 = 135 after 45 seconds.
        if(deltaTime<180)
        {
            btnBuy.SetActive(true);
            btnVideo.SetActive(false);
            buyType = BuyType.Coin;
            SetCoinCount();
            MainPanel.Instance.InvokeShopTip(180 - (long)deltaTime);
            return;
        }
        // Outside the window, the free-car marker on MainPanel is turned on.
        MainPanel.Instance.shopFreePoint.SetActive(true);
    }

    void BuyCarDiscountChange(float buyDiscount)
    {
        SetCoinCount();
    }

    void CarBuyCountChange()
    {
        SetCoinCount();
    }

    void SetCoinCount()
    {
        if (buyType == BuyType.Coin)
        {
            iconImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "money");
            coinCost = GetCoinCount();
            countText.text = Util.Format(coinCost);
            if (PlayerData.Instance.BuyCarDiscount > 0)
            {
                discount.SetActive(true);
                // BuyCarDiscount is a fraction, so 0.2 appears as 20 in the Discount text.
                discountText.text = string.Format(LanguageData.Instance.GetText("Discount"), PlayerData.Instance.BuyCarDiscount * 100);
            }
            else
            {
                discount.SetActive(false);
            }
        }
    }

    decimal GetCoinCount()
    {
        decimal buyCoin = CarData.Instance.GetBuyGold(index);
        float addCoinPercent = CarData.Instance.GetAddGold(index);
        int buyCount = PlayerData.Instance.GetBuyCount(index);

        // Price = base gold × growth^purchases × (1 - discount): base 100, growth 1.1, 2 purchases
        // and a 0.2 discount give 100 × 1.21 × 0.8 = 96.8.
        return buyCoin * (decimal)Mathf.Pow(addCoinPercent, buyCount) * (decimal)(1 - PlayerData.Instance.BuyCarDiscount);
    }

    public void BuyOnClick()
    {
        // A result of zero blocks the purchase and shows the GarageFull tip.
        if (CarHelper.Instance.GetNoHaveCarsLength() == 0)
        {
            TipsPanel.Instance.ShowTips(LanguageData.Instance.GetText("GarageFull"));
            return;
        }

        if (buyType == BuyType.Coin)
        {
            if(PlayerData.Instance.Coin < coinCost)
            {
                TipsPanel.Instance.ShowTips(LanguageData.Instance.GetText("coinEnough"));
                return;
            }
            PlayerData.Instance.Coin -= coinCost;
            SeatPanel.Instance.ShopBuyCar(index);
            // Recomputes the price after the purchase so the label is refreshed.
            coinCost = GetCoinCount();
            countText.text = Util.Format(coinCost);
        }
        else
        {
            // Any type other than Coin is charged in jewels here, using the jewelCost set in
            // MaxCarIdChange.
            if (PlayerData.Instance.Jewel < jewelCost)
            {
                TipsPanel.Instance.ShowTips(LanguageData.Instance.GetText("DiamondUnEnoug"));
                return;
            }
            PlayerData.Instance.Jewel -= jewelCost;
            SeatPanel.Instance.ShopBuyCar(index);
        }


        CollectInfoEvent.SendEvent(CollectEventType.BuyCar, new string[] {
            "BuyType",buyType.ToString(),
            "CarId", index.ToString()
        });
        
        AudioManager.Instance.PlaySound(SoundName.BuyCar);
        TipsPanel.Instance.ShowTips(LanguageData.Instance.GetText("Tips13"));
    }

    public void VideoOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        if (CarHelper.Instance.GetNoHaveCarsLength() == 0)
        {
            TipsPanel.Instance.ShowTips(LanguageData.Instance.GetText("GarageFull"));
            return;
        }

        AdManager.Instance.PlayerAD(AdType.ShopGetCar, VideoCallBack);
        if(isSendEvent)
        {
            isSendEvent = false;
            CollectInfoEvent.SendEvent(CollectEventType.AD_GetFreeCar_Click);
        }

        // The timestamp is stored when the ad is requested, not when it completes, and
        // VideoTimeChange switches the row to coin buying at once.
        PlayerData.Instance.VideoFreeCarGetTS = Util.DateTime2TimeStamp(DateTime.Now);
        VideoTimeChange();
    }

    void VideoCallBack(bool result,bool isLoadFail)
    {
        if (result)
        {
            // Only a successful ad result grants the car; any other result grants nothing.
            SeatPanel.Instance.ShopBuyCar(index);
            CollectInfoEvent.SendEvent(CollectEventType.BuyCar, new string[] {
            "BuyType",BuyType.Video.ToString(),
            "CarId", index.ToString()
            });
            CollectInfoEvent.SendEvent(CollectEventType.AD_GetFreeCar);
        }
    }
}
