/*
 * Offers coins worth 120 times CarHelper's GetCarEarnPerSecond in exchange for watching an ad.
 * Show writes the amount, sets icon visibility from BuildSetting and holds back the thanks button
 * for a configured delay. VideoCallback settles the ad: on success it credits coins and plays a
 * fly animation, and the panel closes one second later; on failure it clears isClick and shows a
 * tip.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class GetCoinPanel : BasePanel
{
    /// <summary>
    /// Hidden on each Show and revealed by ShowBtn after ShowGetBtnDelayTime seconds; its position
    /// is also where the coin animation starts.
    /// </summary>
    public GameObject thanksBtn;
    public GameObject descTxt;
    public TextMeshProUGUI numTxt;
    public GameObject videoIcon;
    public GameObject btnText;
    public override void Show()
    {
        base.Show();
        thanksBtn.SetActive(false);
        Invoke("ShowBtn", BuildSetting.Instance.ShowGetBtnDelayTime);
        // VideoCallback recomputes this same value when crediting, so an earn rate of 5 shows and
        // pays 600.
        numTxt.text = Util.Format(SingletonBase<CarHelper>.Instance.GetCarEarnPerSecond() * 120);

        descTxt.SetActive(BuildSetting.Instance.IsShowAdIcon);
        videoIcon.SetActive(BuildSetting.Instance.IsShowBtnAdIcon);
        // Moves the label 21 units right to leave room for the video icon.
        btnText.transform.localPosition = BuildSetting.Instance.IsShowBtnAdIcon ? new Vector3(21, 0, 0) : new Vector3(0, 0, 0);
    }

    private void ShowBtn()
    {
        thanksBtn.SetActive(true);
    }

    public void CloseBtnOnclick()
    {
        isClick = true;
        UIManager.Instance.HidePanel();
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        CollectInfoEvent.SendEvent(CollectEventType.AD_FewCoin_N);
    }

    public void ThanksBtnOnclick()
    {
        isClick = true;
        UIManager.Instance.HidePanel();
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        CollectInfoEvent.SendEvent(CollectEventType.AD_FewCoin_N);
    }

    public void AdBtnOnclick()
    {
        // isClick blocks a second ad request while one is still pending.
        if (isClick) return;
        isClick = true;
        AdManager.Instance.PlayerAD(AdType.GetCoin, VideoCallback);
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        CollectInfoEvent.SendEvent(CollectEventType.AD_FewCoin_Click);
    }

    private void VideoCallback(bool result, bool isLoadFail)
    {
        if (result)
        {
            AnimationGetAward();
            SingletonBase<PlayerData>.Instance.Coin += SingletonBase<CarHelper>.Instance.GetCarEarnPerSecond() * 120;
            CollectInfoEvent.SendEvent(CollectEventType.AD_FewCoin);
        }
        else
        {
            // Clearing isClick lets the player press the ad button again after the ad reports
            // failure.
            isClick = false;
            TipsPanel.Instance.ShowTips(SingletonBase<LanguageData>.Instance.GetText("Tips14"));
        }
    }

    private void AnimationGetAward()
    {
        InfoBar infoBar = transform.GetComponentInChildren<InfoBar>();
        if (infoBar != null)
        {
            infoBar.PlayGetCoinAnimation(thanksBtn.transform.position, true);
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
