/*
 * Builds the two shop lists. CarPanel spawns one ShopItem row per CarData row from the UIPool, and
 * PropPanel spawns one CardItem per CardData row and keeps them ordered by purchase state. Each
 * CardItem compares PlayerData's BuffCard or DiscountCard level with its own card level to show
 * buy, owned or locked, and a purchase raises that level and stores the card's percent in
 * PlayerData. PropPanel re-sorts when a card level changes and refreshes its red point when coins
 * change, while CarPanel scrolls to the row last announced through a PosYChange event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using Newtonsoft.Json;
using PathologicalGames;
/// <summary>
/// One upgrade card row; CompareTo lets List.Sort put the buyable card first and owned cards last.
/// </summary>
public class CardItem : MonoBehaviour,IComparable
{
    public Image cardImage;
    public Image iconImage;
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI descText;
    public TextMeshProUGUI countText;
    public TextMeshProUGUI valueText;
    public GameObject btnBuy;
    public GameObject hasBuy;
    public GameObject unLock;
    public GameObject redPoint;

    int index;
    int cardLevel;
    //个人卡现在的等级，即购买个人卡的等级阶段
    int cardValue;
    //财产增加比例
    CardType cardType;
    //卡片类型
    int priority;
    //优先度
    decimal price;
    //买卡的消耗

    public void Init(int index)
    {
        this.index = index;

        cardLevel = CardData.Instance.GetLevel(index);

        cardValue = CardData.Instance.GetValue(index);

        cardType = (CardType)CardData.Instance.GetType(index);

        cardImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, CardData.Instance.GetIcon(index));

        // The localized name is a format string whose {0} receives the card level, and the
        // description's {0} receives cardValue.
        titleText.text = string.Format(LanguageData.Instance.GetText(CardData.Instance.GetName(index)), cardLevel);
        titleText.fontSize = BuildSetting.Instance.languageType == LanguageType.English ? 28 : 30;

        descText.text = string.Format(LanguageData.Instance.GetText(CardData.Instance.GetDesc(index)), cardValue);

        valueText.text = cardValue + "%";

        price = CardData.Instance.GetPrice(index);
        countText.text = Util.Format(price);
        //卡片等级购买进度改变
        PlayerData.Instance.CardLevelChange += CardLevelChange;
        // Runs the handler once so the buttons and priority are correct before any level change
        // fires.
        CardLevelChange();

        // Cost type 1 is paid in coins and any other value in jewels, the same split used in
        // CheskRedPoint and BuyOnClick.
        string icon = (CardData.Instance.GetCostType(index) == 1) ? "money" : "jewel";

        iconImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, icon);

        iconImage.SetNativeSize();
    }

    //检查红点状态
    public bool CheskRedPoint()
    {
        // Priority 100 marks an owned level, so the method reports false without touching this
        // card's dot.
        if (priority == 100)
        {
            return false;
        }

        //金钱
        if (CardData.Instance.GetCostType(index) == 1)
        {
            redPoint.SetActive(PlayerData.Instance.Coin >= price);
            return (PlayerData.Instance.Coin >= price);
        }
        //钻石
        else
        {
            redPoint.SetActive(PlayerData.Instance.Jewel >= price);
            return (PlayerData.Instance.Jewel >= price);
        }
    }

    //卡片等级购买进度改变
    void CardLevelChange()
    {
        // Buff cards follow PlayerData.BuffCard; every other type follows DiscountCard.
        int curCardLevel = (cardType == CardType.Buff) ? (PlayerData.Instance.BuffCard) : (PlayerData.Instance.DiscountCard);

        //当前最大等级
        btnBuy.SetActive(curCardLevel == cardLevel);
        //本级数购买了，显示已经拥有
        hasBuy.SetActive(curCardLevel > cardLevel);
        //本级未解锁，显示未解锁信息
        unLock.SetActive(curCardLevel < cardLevel);

        // Priority feeds CompareTo: a buyable card at index 1 scores -100 + 1 = -99, a locked card
        // at index 2 scores 0 + 2 = 2, and an owned card scores 100 + index, so it sorts last.
        if (curCardLevel == cardLevel)
        {
            priority = -100;
        }
        else if (curCardLevel > cardLevel)
        {
            priority = 100;
        }
        else
        {
            priority = 0;
        }
    }

    public void BuyOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        //金钱
        if (CardData.Instance.GetCostType(index) == 1)
        {
            // Affordability is checked before any level or currency changes, so a failed check
            // leaves PlayerData untouched.
            if (PlayerData.Instance.Coin < price)
            {
                TipsPanel.Instance.ShowTips(LanguageData.Instance.GetText("coinEnough"));
                return;
            }
        }
        else
        {
            if (PlayerData.Instance.Jewel < price)
            {
                TipsPanel.Instance.ShowTips(LanguageData.Instance.GetText("Tips20"));
                return;
            }
        }

        int nextLevelUp;
        // cardValue is a whole percent, so a value of 20 is stored as 0.2 in ShopEarnCoinPercent
        // or BuyCarDiscount.
        if (cardType == CardType.Buff)
        {
            nextLevelUp = ++PlayerData.Instance.BuffCard;
            PlayerData.Instance.ShopEarnCoinPercent = cardValue / 100f;
        }
        else
        {
            nextLevelUp = ++PlayerData.Instance.DiscountCard;
            PlayerData.Instance.BuyCarDiscount = cardValue / 100f;
        }

        //消费
        if (CardData.Instance.GetCostType(index) == 1)
        {
            PlayerData.Instance.Coin -= price;
        }
        else
        {
            // Jewels are whole numbers, so the decimal price is truncated before it is subtracted.
            PlayerData.Instance.Jewel -= (int)price;
        }

        CollectInfoEvent.SendEvent(CollectEventType.BuyItem, new string[]
        {
            "CardType",cardType.ToString(),
            "CardLevel",cardLevel.ToString()});

        TipsPanel.Instance.ShowTips(LanguageData.Instance.GetText("Tips13"));
    }

    //实现数组排序接口
    public int CompareTo(object obj)
    {
        // The sort key is priority plus index, so cards in the same state keep their table order;
        // obj must be a CardItem or the cast throws.
        CardItem other = (CardItem)obj;
        int a = this.priority + this.index;
        int b = other.priority + other.index;
        return a.CompareTo(b);
    }


}

/// <summary>
/// Lists every car for sale and remembers which row to scroll to.
/// </summary>
public class CarPanel : BasePage
{
    public RectTransform itemContainer;

    SpawnPool uiPool;

    float posY;

    public override void Init()
    {
        uiPool = PoolManager.Pools["UIPool"];
        // The listener is registered before the rows are built because ShopItem.Init can already
        // trigger PosYChange for the bonus car.
        EventManager.Add<int>("PosYChange", PosYChange);

        int dataCount = CarData.Instance.GetDataRow();
        // Each row is 125 units tall, so the container height is the row count times 125; rows are
        // numbered from 1 to match CarData.
        itemContainer.sizeDelta = new Vector2(600, dataCount * 125);
        for (int i = 1; i <= dataCount; i++)
        {
            Transform itemTransform = uiPool.Spawn("ShopItem", itemContainer);
            itemTransform.localScale = Vector3.one;
            ShopItem shopItem = itemTransform.GetComponent<ShopItem>();

            shopItem.Init(i);
        }
    }

    void PosYChange(int index)
    {
        // Row 1 maps to 0 and row 5 to 500; the clamp keeps an index of 0 or below at the top.
        posY = 125 * (index - 1);
        if(posY<0)
        {
            posY = 0;
        } 
    }

    public override void Show()
    {
        base.Show();
        // Kills any running tween so repeated Show calls do not compete, then slides to posY over
        // half a second.
        itemContainer.DOKill();
        itemContainer.DOLocalMoveY(posY, 0.5f);
    }
}

/// <summary>
/// Lists the upgrade cards and mirrors their affordability on the shop red point.
/// </summary>
public class PropPanel : BasePage
{
    public RectTransform itemContainer;
    public GameObject redPoint;

    SpawnPool uiPool;

    List<CardItem> cardItemList = new List<CardItem>();
    /// <summary>
    /// Matches the 130 used for the container height, so the cards fill it exactly.
    /// </summary>
    float itemHeight = 130f;
    public override void Init()
    {
        uiPool = PathologicalGames.PoolManager.Pools["UIPool"];
        int dataCount = CardData.Instance.GetDataRow();
        itemContainer.sizeDelta = new Vector2(600, dataCount * 130);
        for (int i = 1; i <= dataCount; i++)
        {
            Transform itemTransform = uiPool.Spawn("CardItem", itemContainer);
            itemTransform.localScale = Vector3.one;
            CardItem cardItem = itemTransform.GetComponent<CardItem>();

            cardItem.Init(i);

            cardItemList.Add(cardItem);
        }
        //卡片等级购买进度改变
        PlayerData.Instance.CardLevelChange += CardLevelChange;
        // Sorts and lays out the cards once now, because no level change has fired yet.
        CardLevelChange();

        PlayerData.Instance.CoinChange += CoinChange;
    }

    //当玩家增加或者减少钱，会检查红点状态
    void CoinChange(decimal coin)
    {
        CheskRedPoint();
    }

    public void CheskRedPoint()
    {
        // Looks at the first two cards in their current sorted order, so the list needs at least
        // two entries; with || the second card is not checked when the first is affordable.
        if (cardItemList[0].CheskRedPoint() || cardItemList[1].CheskRedPoint())
        {
            redPoint.SetActive(true);
            RedPointMgr.Instance.AddRedPoint(PanelType.ShopPanel);
        }
        else
        {
            redPoint.SetActive(false);
            RedPointMgr.Instance.RemoveRedPoint(PanelType.ShopPanel);
        }
    }

    void CardLevelChange()
    {
        cardItemList.Sort();
        int itemNum = cardItemList.Count;
        for (int i = 0; i < itemNum; i++)
        {
            // Slot i is centered at -(i + 0.5) × 130, so slot 0 sits at -65 and slot 1 at -195.
            cardItemList[i].transform.localPosition = new Vector3(0, -(0.5f + i) * itemHeight, 0);
        }
    }

    public override void Show()
    {
        base.Show();
    }
}
