/*
 * One shop row for a jewel pack. Init fills in the icon, amount and price from JewelData for a row
 * index, and a click sends that index to the payment manager. Its callback adds the pack's jewels
 * to PlayerData only when the result string compares equal to "Success".
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class JewelItem : MonoBehaviour
{
    public Image jewelImage;
    public TextMeshProUGUI countText;
    public TextMeshProUGUI costText;
    private int index;
    private int cost;
    private int jewelCount;
    public void Init(int index)
    {
        this.index = index;
        jewelImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, SingletonBase<JewelData>.Instance.GetIconSprite(index));
        jewelImage.SetNativeSize();
        jewelCount = SingletonBase<JewelData>.Instance.GetCount(index);
        cost = SingletonBase<JewelData>.Instance.GetCost(index);
        countText.text = "x" + jewelCount;
        // Shows the price as the cost number followed by a currency suffix.
        costText.text = cost + "元";
    }

    void BuyCallback(string result)
    {
        if(result.CompareTo("Success") == 0)
        {
            // Grants the amount read in Init, so Init must run before any purchase completes.
            SingletonBase<PlayerData>.Instance.Jewel += jewelCount;
        }
    }

    public void BuyOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        PayBuild.PayBuildPayManage.Instance.Pay(index, BuyCallback);
    }

}
