/*
 * Offers a free trial of a randomly chosen car before the race. Show resets the ad-failure counter
 * and calls SetData, which picks the car, fills its name, level and image, and reveals the confirm
 * button after a configured delay. Choosing the trial starts the game directly on level 1 or after
 * a rewarded ad otherwise; closing may route through the same trial path, and otherwise enters the
 * game with no trial car.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TryPanel : BasePanel
{
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI descText;
    public Image motoImage;
    public GameObject sureBtn;
    public GameObject videoIcon;
    public GameObject btnText;
    private int carId;
    private int adCount;
    public override void Show()
    {
        this.videoIcon.SetActive(BuildSetting.Instance.IsShowBtnAdIcon);
        btnText.transform.localPosition = BuildSetting.Instance.IsShowBtnAdIcon ? new Vector3(0, -9, 0) : new Vector3(0, 0, 0);
        base.Show();
        SetData();
        adCount = 0;
    }

    void SetData()
    {
        if (BuildSetting.Instance.CarUnlockTpye == TestType.A)
        {
            // Integer Random.Range excludes the maximum, so type A picks from 40 to 50 and other
            // types from 48 to 50.
            carId = Random.Range(40, 51);
        } else
        {
            carId = Random.Range(48, 51);
        }
        nameText.text = SingletonBase<LanguageData>.Instance.GetText(SingletonBase<CarData>.Instance.GetName(carId.ToString()));
        descText.text = carId.ToString() + SingletonBase<LanguageData>.Instance.GetText("CarLevel");
        motoImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.CarAtlas, SingletonBase<CarData>.Instance.GetIcon(carId));
        motoImage.SetNativeSize();
        sureBtn.SetActive(false);
        // Invoke finds ShowCloseBtn by name, so renaming that method stops the button from
        // appearing.
        Invoke("ShowCloseBtn", BuildSetting.Instance.ShowGetBtnDelayTime);
    }

    void ShowCloseBtn()
    {
        sureBtn.SetActive(true);
    }

    private void VideoCallBack(bool result, bool isLoadFail)
    {
        if (result)
        {
            SingletonBase<PlayerData>.Instance.TryCarId = carId;
            SceneManager.LoadScene("GameScene");
            CollectInfoEvent.SendEvent(CollectEventType.CarFreeTrial, "CarId", carId.ToString());
            CollectInfoEvent.SendEvent(CollectEventType.AD_CarFreeTrial);
        }
        else
        {
            // Clearing isClick lets the player press the trial button again after a failed ad.
            isClick = false;
            if (isLoadFail)
            {
                // The first load failure allows a retry; the second enters the game without a
                // trial car.
                this.adCount++;
                if (this.adCount > 1)
                {
                    SingletonBase<PlayerData>.Instance.TryCarId = 0;
                    SceneManager.LoadScene("GameScene");
                }
            }
        }
    }

    public void SelectBtnOnclick()
    {
        if (isClick) return;
        // On level 1 the trial is granted without an ad.
        if (SingletonBase<PlayerData>.Instance.GameLevel == 1)
        {
            isClick = true;
            SingletonBase<PlayerData>.Instance.TryCarId = carId;
            SceneManager.LoadScene("GameScene");
            CollectInfoEvent.SendEvent(CollectEventType.CarFreeTrial, "CarId", carId.ToString());
        } else
        {
            // isClick is set before the ad starts so repeated presses are ignored until the
            // callback clears it on failure.
            isClick = true;
            AudioManager.Instance.PlaySound(SoundName.umenucl01);
            MonoSingletonBase<AdManager>.Instance.PlayerAD(AdType.TryCar, VideoCallBack);
            if (isSendEvent)
            {
                isSendEvent = false;
                CollectInfoEvent.SendEvent(CollectEventType.AD_CarFreeTrial_Click);
            }
        }
    }

    public void CloseBtnOnclick()
    {
        // Closing first tries the trial path; if that granted the trial or started an ad, isClick
        // is now set and the close stops here.
        if (BuildSetting.Instance.IsShowAdReward)
        {
            SelectBtnOnclick();
        }
        if (isClick) return;
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        SingletonBase<PlayerData>.Instance.TryCarId = 0;
        SceneManager.LoadScene("GameScene");
        CollectInfoEvent.SendEvent(CollectEventType.Bike);
    }
}
