/*
 * Loading screen. Start shows a car picture, a loading tip and a language-dependent logo, while
 * SetProgress updates a percentage label and a fill bar from a 0-to-1 fraction. A showCarID of 0
 * in PlayerData means no car has been chosen yet, so a car id and a tip id are drawn at random and
 * stored there. Later loads reuse the stored car id, and the tip shown is always the stored
 * showTipID.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class LoadingPanel : MonoBehaviour
{
    public TextMeshProUGUI percentText;
    public TextMeshProUGUI tipText;
    public GameObject descText;
    public Image carImage;
    public Image progressImage;
    public Image logo;



    private void Start()
    {
        descText.SetActive(BuildSetting.Instance.IsShowCopyright);
        int maxCarId = SingletonBase<PlayerData>.Instance.MaxCarId;
        int carId = 1;
        // Range's upper bound is exclusive, so ids run up to 50; below MaxCarId 50, only ids above
        // it are drawn. For example, maxCarId 47 gives 48, 49 or 50, and the tip id is drawn from
        // 1 to 12.
        if (SingletonBase<PlayerData>.Instance.showCarID == 0)
        {
            if (maxCarId >= 50)
            {
                carId = UnityEngine.Random.Range(1, 51);
            }
            else
            {
                carId = UnityEngine.Random.Range(maxCarId + 1, 51);
            }
            SingletonBase<PlayerData>.Instance.showCarID = carId;
            SingletonBase<PlayerData>.Instance.showTipID = UnityEngine.Random.Range(1, 13);
        }
        else
        {
            carId = SingletonBase<PlayerData>.Instance.showCarID;
        }
        carImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.CarAtlas, carId.ToString());
        tipText.text = SingletonBase<TipData>.Instance.GetText(SingletonBase<PlayerData>.Instance.showTipID);
        carImage.SetNativeSize();
        progressImage.fillAmount = 0;
        string logoSprite = BuildSetting.Instance.languageType == LanguageType.Chinese ? "logo" : "logo2";
        logo.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, logoSprite);
        logo.SetNativeSize();
    }

    public void SetProgress(float percent)
    {
        // A fraction of 0.4567 shows as "45.67%" and fills the bar 45.67 percent.
        percentText.text = (percent * 100).ToString("f2") + "%";
        progressImage.fillAmount = percent;
    }
}
