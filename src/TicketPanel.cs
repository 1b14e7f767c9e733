/*
 * Offers a race ticket in exchange for a rewarded video. Init localizes the title and lays out the
 * button, Show and Hide pair the subscription to the player's ticket countdown so the timer text
 * updates only while the panel is visible, and a successful ad sets one ticket and starts the
 * distance game through the main panel.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TicketPanel : BasePanel
{
    public TextMeshProUGUI timeTxt;
    public TextMeshProUGUI btnText;
    public TextMeshProUGUI titleText;
    public GameObject videoIcon;
    public override void Init()
    {
        base.Init();
        btnText.fontSize = BuildSetting.Instance.languageType == LanguageType.Chinese ? 40 : 35;
        string titleStr = BuildSetting.Instance.DistanceGameTpye == TestType.A ? "endlessTitle" : "RewardRace";
        titleText.text = SingletonBase<LanguageData>.Instance.GetText(titleStr);
        // The button text moves down 9 units only when the ad icon is shown, making room for it.
        this.videoIcon.SetActive(BuildSetting.Instance.IsShowBtnAdIcon);
        btnText.transform.localPosition = BuildSetting.Instance.IsShowBtnAdIcon ? new Vector3(0, -9, 0) : new Vector3(0, 0, 0);
    }

    public override void Show()
    {
        base.Show();
        SingletonBase<PlayerData>.Instance.TicketTSChange += TicketTSChange;
    }

    public override void Hide()
    {
        base.Hide();
        SingletonBase<PlayerData>.Instance.TicketTSChange -= TicketTSChange;
    }

    private void TicketTSChange(int time)
    {
        timeTxt.text = Util.SecondsToTimeStr(time);
    }

    public void CloseOnClick()
    {
        MonoSingletonBase<UIManager>.Instance.HidePanel();
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        CollectInfoEvent.SendEvent(CollectEventType.Ticket);
    }

    public void AdOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        MonoSingletonBase<AdManager>.Instance.PlayerAD(AdType.GetTicket, VideoCallBack);
        // The click event goes out once; clearing isSendEvent blocks repeats.
        if (isSendEvent)
        {
            isSendEvent = false;
            CollectInfoEvent.SendEvent(CollectEventType.AD_GetTicket_Click);
        }
    }

    void VideoCallBack(bool result, bool isLoadFail)
    {
        if (result)
        {
            AdSuccess();
            CollectInfoEvent.SendEvent(CollectEventType.AD_GetTicket);
        }
        else
        {
            // A false result grants nothing and only shows a localized tip.
            TipsPanel.Instance.ShowTips(SingletonBase<LanguageData>.Instance.GetText("Tips14"));
        }
    }

    public void AdSuccess()
    {
        // The count is set to 1, not incremented.
        SingletonBase<PlayerData>.Instance.TicketCount = 1;
        MainPanel.Instance.DistanceGameOnClick();
    }
}
