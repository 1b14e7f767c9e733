/*
 * Builds the list of jewel-for-coin exchange offers, both as a page inside another panel and as a
 * standalone panel. Each item reads its cost, hours and art from ExchangeCoinData and prices its
 * coin reward from the current per-second car income. Type 1 items trade jewels for coins, and
 * type 2 items also offer an ad that pays jewels. Items are spawned from the shared UIPool in the
 * order of the data's ID list. The standalone panel re-runs Init on them at each Show, so rewards
 * follow the current income.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;
using TMPro;

public class ExchangeCoinItem : MonoBehaviour
{
  public Image icon;
  public Image rewardIcon;
  public TextMeshProUGUI title;
  public TextMeshProUGUI desc;
  public TextMeshProUGUI jewelCost;
  public TextMeshProUGUI coinGet;
  public GameObject adBtn;

  private int jewelCostNum;
  private int hourNum;
  private decimal coinGetNum;
  private int itemType;
  private string itemId;
  private bool isSendEvent;

  public void Init(string id)
  {
    itemId = id;
    itemType = SingletonBase<ExchangeCoinData>.Instance.GetType(id);
    hourNum = SingletonBase<ExchangeCoinData>.Instance.GetHour(id);
    // The reward is a fixed number of hours of income. At 2 coins per second and 3 hours, 2 × 3600
    // × 3 = 21600 coins.
    var coinPerSecond = SingletonBase<CarHelper>.Instance.GetCarEarnPerSecond();
    coinGetNum = coinPerSecond * 3600 * hourNum;
    jewelCostNum = SingletonBase<ExchangeCoinData>.Instance.GetJewelCost(id);
    icon.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, SingletonBase<ExchangeCoinData>.Instance.GetIcon(id));
    icon.SetNativeSize();
    title.text = SingletonBase<LanguageData>.Instance.GetText(SingletonBase<ExchangeCoinData>.Instance.GetTitle(id));
    title.fontSize = BuildSetting.Instance.languageType == LanguageType.English ? 30 : 36;
    desc.text = SingletonBase<LanguageData>.Instance.GetText(SingletonBase<ExchangeCoinData>.Instance.GetDesc(id));
    jewelCost.text = jewelCostNum.ToString();
    coinGet.text = Util.Format(coinGetNum);
    adBtn.SetActive(itemType == 2);
    if (itemType == 1)
    {
      rewardIcon.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, "money");
    }
    else
    {
      rewardIcon.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, "jewel");
      coinGet.text = SingletonBase<ExchangeCoinData>.Instance.GetJewelCost(itemId).ToString();
    }
    rewardIcon.SetNativeSize();
    if (itemType == 2)
    {
      // Ad items are hidden outright when the build does not show ad icons.
      gameObject.SetActive(BuildSetting.Instance.IsShowAdIcon);
    }
  }

  private void OnEnable()
  {
    // Re-arms the ad-click analytics event each time the item becomes active, so it is sent at
    // most once per enabling.
    isSendEvent = true;
  }

  private void VideoCallback(bool result, bool isLoadFail)
  {
    if (result)
    {
      SingletonBase<PlayerData>.Instance.Jewel += SingletonBase<ExchangeCoinData>.Instance.GetJewelCost(itemId);
      CollectInfoEvent.SendEvent(CollectEventType.AD_ExchangeJewel);
      // Relies on ExchangeCoinPanel.Instance, which only ExchangeCoinPanel.Init assigns.
      ExchangeCoinPanel.Instance.infoBar.PlayGetJewelAnimation(adBtn.transform.position, true);
    }
    else if (isLoadFail)
    {
      TipsPanel.Instance.ShowTips(SingletonBase<LanguageData>.Instance.GetText("Tips14"));
    }
  }

  public void ExchangeOnClick()
  {
    // jewelCostNum and coinGetNum are the values cached by the last Init, so the trade uses the
    // income at that moment, not the current income.
    if (SingletonBase<PlayerData>.Instance.Jewel >= jewelCostNum)
    {
      SingletonBase<PlayerData>.Instance.Jewel -= jewelCostNum;
      SingletonBase<PlayerData>.Instance.Coin += coinGetNum;
      SingletonBase<PlayerData>.Instance.SaveData();
      CollectInfoEvent.SendEvent(CollectEventType.BoostPrice, new string[] { "Hours", hourNum.ToString() });
      TipsPanel.Instance.ShowTips(SingletonBase<LanguageData>.Instance.GetText("Tips13"));
    }
    else
    {
      TipsPanel.Instance.ShowTips(SingletonBase<LanguageData>.Instance.GetText("DiamondUnEnoug"));
    }
    AudioManager.Instance.PlaySound(SoundName.umenucl01);
  }

  public void AdBtnOnclick()
  {
    MonoSingletonBase<AdManager>.Instance.PlayerAD(AdType.ExchangeJewel, VideoCallback);
    AudioManager.Instance.PlaySound(SoundName.umenucl01);
    if (isSendEvent)
    {
      isSendEvent = false;
      CollectInfoEvent.SendEvent(CollectEventType.AD_ExchangeJewel_Click);
    }
  }
}

public class ExchangeCoinPage : MonoBehaviour
{
  public Transform container;
  private SpawnPool uiPool;
  public void Init()
  {
    uiPool = PoolManager.Pools["UIPool"];
    var dataList = SingletonBase<ExchangeCoinData>.Instance.GetIDList();
    for (int i = 0; i < dataList.Count; i++)
    {
      var item = uiPool.Spawn("ExchangeCoinItem");
      item.SetParent(container);
      item.localScale = Vector3.one;
      item.gameObject.SetActive(true);
      item.GetComponent<ExchangeCoinItem>().Init(dataList[i]);
    }
  }
}

public class ExchangeCoinPanel : BasePanel
{
  public static ExchangeCoinPanel Instance;
  public Transform container;
  /// <summary>
  /// Filled in Init from the first InfoBar among the panel's children. Items use it to play the
  /// jewel animation.
  /// </summary>
  [HideInInspector] public InfoBar infoBar;
  private SpawnPool uiPool;
  private List<ExchangeCoinItem> itemList = new List<ExchangeCoinItem>();
  public override void Init()
  {
    Instance = this;
    infoBar = transform.GetComponentInChildren<InfoBar>();
    uiPool = PoolManager.Pools["UIPool"];
    var dataList = SingletonBase<ExchangeCoinData>.Instance.GetIDList();
    for (int i = 0; i < dataList.Count; i++)
    {
      var item = uiPool.Spawn("ExchangeCoinItem");
      item.SetParent(container);
      item.localScale = new Vector3(0.9f, 0.9f, 0.9f);
      item.gameObject.SetActive(true);
      itemList.Add(item.GetComponent<ExchangeCoinItem>());
      item.GetComponent<ExchangeCoinItem>().Init(dataList[i]);
    }
  }

  public override void Show()
  {
    base.Show();
    var dataList = SingletonBase<ExchangeCoinData>.Instance.GetIDList();
    for (int i = 0; i < dataList.Count; i++)
    {
      // Assumes the ID list has the same length and order as when Init spawned itemList. A longer
      // list would index past the end of itemList.
      itemList[i].Init(dataList[i]);
    }
  }

  public void CloseOnClick()
  {
    MonoSingletonBase<UIManager>.Instance.HidePanel();
    AudioManager.Instance.PlaySound(SoundName.umenucl01);
  }
}
