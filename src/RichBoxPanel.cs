/*
 * Offers extra car boxes for watching a rewarded video, with a close button that appears only
 * after a configured delay. A successful video closes the panel, adds four boxes, and fires the
 * JudgeDropRichCar event and analytics; two failed ad loads in one showing close the panel.
 */
using UnityEngine;

public class RichBoxPanel : BasePanel
{
    public GameObject btnClose;
    public GameObject videoIcon;
    public GameObject btnText;
    int adCount;

    public override void Init()
    {
        base.Init();
        videoIcon.SetActive(BuildSetting.Instance.IsShowBtnAdIcon);
        btnText.transform.localPosition = BuildSetting.Instance.IsShowBtnAdIcon ? new Vector3(21f, 0f, 0f) : new Vector3(0f, 0f, 0f);
    }

    public override void Show()
    {
        base.Show();
        adCount = 0;
        btnClose.SetActive(false);
        // Cancelling any pending ShowCloseBtn from an earlier Show keeps the button from appearing
        // before the new delay ends.
        CancelInvoke("ShowCloseBtn");
        Invoke("ShowCloseBtn", BuildSetting.Instance.ShowGetBtnDelayTime);
    }

    void ShowCloseBtn()
    {
        btnClose.SetActive(true);
    }

    void VideoCallback(bool result, bool isLoadFail)
    {
        if (result)
        {
            UIManager.Instance.HidePanel();
            PlayerData.Instance.CarBoxNum += 4;
            EventManager.Trigger("JudgeDropRichCar");
            CollectInfoEvent.SendEvent(CollectEventType.FreeCarBox, new string[2] { "OpenType", "Video" });
            CollectInfoEvent.SendEvent(CollectEventType.AD_Deluxe);
        }
        else
        {
            // Only failures clear isClick here, so another attempt is allowed; on success the
            // panel is hidden instead.
            isClick = false;
            if (isLoadFail)
            {
                adCount++;
                if (adCount > 1)
                {
                    UIManager.Instance.HidePanel();
                }
            }
        }
    }

    public void VideoOnClick()
    {
        if (isClick)
        {
            return;
        }
        isClick = true;
        AdManager.Instance.PlayerAD(AdType.RichBox, VideoCallback);
        AudioManager.Instance.PlaySound(SoundName.umenucl01);

        if (isSendEvent)
        {
            isSendEvent = false;
            CollectInfoEvent.SendEvent(CollectEventType.AD_Deluxe_Click);
        }
    }

    public void CloseOnClick()
    {
        // Closing is ignored while an ad request is pending.
        if (isClick)
        {
            return;
        }
        UIManager.Instance.HidePanel();
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
    }

}
