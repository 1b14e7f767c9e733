/*
 * Offers a revive by rewarded video after the player loses, plus a button to give up instead. Show
 * sends the start analytics point, swings the spanner graphic back and forth and reveals the get
 * button after a configured delay. A successful video revives the player and returns to the game
 * panel; a second failed ad load, or the lose button, leads to the distance panel. A separate
 * three-second countdown runs in Update once StartDownTime sets its flag, and it shows the lose
 * panel when it runs out.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RebornPanel : BasePanel
{
    public Image downTimeTextImg;
    public Transform spanner;
    public GameObject getBtn;
    public GameObject videoIcon;
    public GameObject btnText;

    //倒计时时间
    float MaxTimeSecond = 3;
    //当前倒计时时间
    float curLeftTime;
    //是否在倒计时
    bool isUpdateDownTime = false;

    int adCount;
    public override void Show()
    {
        videoIcon.SetActive(BuildSetting.Instance.IsShowBtnAdIcon);
        // The label moves down 9 units only when the ad icon is visible.
        btnText.transform.localPosition = BuildSetting.Instance.IsShowBtnAdIcon ? new Vector3(0f, -9f, 0f) : new Vector3(0f, 0f, 0f);

        base.Show();
        AdManager.Instance.SendPointType(AdPointType.RebornStart);
        spanner.localEulerAngles = new Vector3(0, 0, -30);
        // Starting from -30 degrees, the spanner rotates to -100 over 0.5 s and back, looping
        // forever after a 1 s delay.
        spanner.DORotate(new Vector3(0, 0, -100), 0.5f, RotateMode.Fast).SetLoops(-1, LoopType.Yoyo).SetDelay(1);
        // adCount counts failed ad loads within this showing only.
        adCount = 0;

        getBtn.SetActive(false);
        Invoke("SetGetBtnShow", BuildSetting.Instance.ShowGetBtnDelayTime);
    }

    void SetGetBtnShow()
    {
        getBtn.SetActive(true);
    }

    public override void Hide()
    {
        base.Hide();
        AdManager.Instance.SendPointType(AdPointType.RebornEnd);
    }

    void StartDownTime()
    {
        isUpdateDownTime = true;
        curLeftTime = MaxTimeSecond;
    }

    int frameIndex = 0;
    void Update()
    {
        if (isUpdateDownTime)
        {
            curLeftTime -= Time.deltaTime;

            frameIndex++;
            // The sprite is swapped only on every 10th frame. Ceil and clamp turn the time left
            // into the digits 3, 2, 1: 2.4 s gives reborn_3 and 0.2 s gives reborn_1.
            if (frameIndex % 10 == 0)
            {
                int index = (int)Mathf.Ceil(curLeftTime);
                index = Mathf.Clamp(index, 1, 3);
                string spriteName = "reborn_" + index;
                downTimeTextImg.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, spriteName);
            }

            if (curLeftTime <= 0)
            {
                EndDownTime();
            }
        }
    }

    void EndDownTime()
    {
        isUpdateDownTime = false;
        GameUIManager.Instance.HidePanel();
        GameUIManager.Instance.ShowPanel(PanelType.LosePanel);
    }

    //点击视频按钮  视频复活
    public void RebornAdOnClick()
    {
        if (isClick)
        {
            return;
        }
        isClick = true;
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        // Stops the countdown so it cannot open the lose panel while the ad plays.
        isUpdateDownTime = false;
        AdManager.Instance.PlayerAD(AdType.Reborn, VideoCallBack);

        if (isSendEvent)
        {
            isSendEvent = false;
            CollectInfoEvent.SendEvent(CollectEventType.AD_EndlessRevive_Click);
        }
    }

    private void VideoCallBack(bool result, bool isLoadFail)
    {
        if (result)
        {
            RebornSuccess();
        }
        else
        {
            // Only load failures are counted; the first is ignored so the player can retry, and
            // the second gives up. A video that ends without reward and without a load failure
            // changes nothing except clearing isClick.
            if (isLoadFail)
            {
                adCount++;
                if (adCount > 1)
                {
                    RebornFail();
                }
            }
        }
        isClick = false;
    }

    public void RebornSuccess()
    {
        GameUIManager.Instance.ShowPanel(PanelType.GamePanel);
        Telretor.Application.Managers.PlayerManager.Revive();
        CollectInfoEvent.SendEvent(CollectEventType.AD_EndlessRevive);
    }

    public void RebornFail()
    {
        GameUIManager.Instance.ShowPanel(PanelType.DistancePanel);
    }

    public void LoseBtnOnclick()
    {
        if (isClick)
        {
            return;
        }
        isClick = true;
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        GameUIManager.Instance.ShowPanel(PanelType.DistancePanel);
        // Giving up resets Progress.killCount to zero.
        Progress.killCount = 0;
        CollectInfoEvent.SendEvent(CollectEventType.Resurrection);
    }
}
