/*
 * Runs the seven-day sign-in panel. CheckHasSign compares the last sign timestamp with today to
 * set hasSign and the red point, and SetData combines that with dailySignIndex to pick the current
 * day and mark each item as got, claimable or locked. Rewards are claimed through GetClick for the
 * normal reward or AdGetClick for the ad reward, which VideoCallBack grants on success. Either
 * path then refreshes the items and queues a delayed close.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SignInPanel : BasePanel
{
    public Transform itemContainer;
    public GameObject getGO;
    public GameObject adGetGO;

    public GameObject closeBtn;
    public TextMeshProUGUI tipsTxt;

    public TextMeshProUGUI adBtnTxt;

    public GameObject videoIcon;

    public GameObject btnText;

    public List<SignInItem> itemList = new List<SignInItem>();
    private bool hasSign; // 是否签过
    private int curSelectIndex;
    /// <summary>
    /// Counts failed ad loads during the current showing; Show resets it to zero.
    /// </summary>
    private int adCount;

    public override void Init()
    {
        this.videoIcon.SetActive(BuildSetting.Instance.IsShowBtnAdIcon);
        // The button label moves down 9 units when the ad icon is shown.
        btnText.transform.localPosition = BuildSetting.Instance.IsShowBtnAdIcon ? new Vector3(0, -9, 0) : new Vector3(0, 0, 0);
        base.Init();
        // Items are taken from the container's children in order, so child i stands for day i + 1.
        for (int i = 0;  i < itemContainer.childCount; i++)
        {
            SignInItem item = itemContainer.GetChild(i).GetComponent<SignInItem>();
            itemList.Add(item);
        }
        CheckHasSign();
    }

    private void CheckHasSign()
    {
        var ts = SingletonBase<PlayerData>.Instance.GetPlayerInfo().lastDailySignTS;
        // The player counts as signed when the stored timestamp falls on today's date.
        hasSign = Util.IsSameDay(System.DateTime.Now, Util.TimeStamp2DateTime(ts));
        if (!hasSign)
        {
            RedPointMgr.Instance.AddRedPoint(PanelType.SignInPanel);
        } else
        {
            RedPointMgr.Instance.RemoveRedPoint(PanelType.SignInPanel);
        }
    }

    public override void Show()
    {
        base.Show();
        adCount = 0;
        SetData();
        MonoSingletonBase<AdManager>.Instance.SendPointType(AdPointType.SignInStart);
    }

    public override void Hide()
    {
        base.Hide();
        CheckHasSign();
        MonoSingletonBase<AdManager>.Instance.SendPointType(AdPointType.SignInEnd);
    }

    public void SetData()
    {
        CheckHasSign();
        if (hasSign)
        {
            // When signed, the day shown is the one before dailySignIndex: a value of 8 gives (8 -
            // 1) % 7 = 0. When unsigned, 8 % 7 = 1 is the day that can be claimed.
            curSelectIndex = (SingletonBase<PlayerData>.Instance.GetPlayerInfo().dailySignIndex - 1) % 7;
        }
        else
        {
            curSelectIndex = SingletonBase<PlayerData>.Instance.GetPlayerInfo().dailySignIndex % 7;
        }

        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].SetData(i + 1);
            itemList[i].SetSelect(i == curSelectIndex);
            // Days before the selection show as got, the selected day as got or claimable, and
            // later days as locked.
            if (i < curSelectIndex)
            {
                itemList[i].SetState(SignState.HasGet);
            } else if (i == curSelectIndex)
            {
                if (hasSign)
                {
                    itemList[i].SetState(SignState.HasGet);
                } else
                {
                    itemList[i].SetState(SignState.CanGet);
                }
            } else
            {
                itemList[i].SetState(SignState.CanNotGet);
            }
        }
        if (hasSign)
        {
            getGO.SetActive(false);
            adGetGO.SetActive(false);
            closeBtn.SetActive(true);
            
        }
        else
        {
            getGO.SetActive(true);
            adGetGO.SetActive(true);
            closeBtn.SetActive(false);

            // The normal button appears only after ShowGetBtnDelayTime; CancelInvoke drops any
            // earlier pending call, so repeated SetData calls do not stack timers.
            getGO.SetActive(false);
            CancelInvoke("ShowGetBtn");
            Invoke("ShowGetBtn", BuildSetting.Instance.ShowGetBtnDelayTime);
        }

        tipsTxt.gameObject.SetActive(hasSign);

        SingletonBase<DailySignData>.Instance.GetAwardType(curSelectIndex + 1);
        adBtnTxt.text = SingletonBase<LanguageData>.Instance.GetText("TripleReward");
        this.adBtnTxt.fontSize = 40;
    }

    private void ShowGetBtn()
    {
        this.getGO.SetActive(true);
    }

    public void GetClick()
    {
        // When IsShowAdReward is set, the normal button leads to the ad reward instead.
        if (BuildSetting.Instance.IsShowAdReward)
        {
            AdGetClick();
            return;
        }
        SingletonBase<PlayerData>.Instance.NotAdCount++;
        // In test group B, with fewer than 10 ads today and isShowAdClickNormal set, the normal
        // click turns into an ad and an AD_ForceShow event is sent.
        if (BuildSetting.Instance.ADTpye == TestType.B && SingletonBase<PlayerData>.Instance.DayAdCount < 10 && SingletonBase<PlayerData>.Instance.isShowAdClickNormal)
        {
            CollectInfoEvent.SendEvent(CollectEventType.AD_ForceShow, "PanelName", PanelType.SignInPanel.ToString());
            AdGetClick();
            return;
        }
        // The argument is 1 here and 3 on the ad path, whose button shows the TripleReward text.
        itemList[curSelectIndex].ItemClick(1);
        SetData();
        var infoBar = transform.GetComponentInChildren<InfoBar>();
        if (infoBar != null)
        {
            infoBar.PlayGetJewelAnimation(getGO.transform.position, false);
            Sequence seq = DOTween.Sequence();
            seq.PrependInterval(1f);
            seq.AppendCallback(() => { MonoSingletonBase<UIManager>.Instance.HidePanel(); });
        }
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        CollectInfoEvent.SendEvent(CollectEventType.Sign_Y);
    }

    public void AdGetClick()
    {
        // isClick blocks a second ad request until VideoCallBack clears it after a result that was
        // not a success.
        if (this.isClick) return;

        isClick = true;
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        MonoSingletonBase<AdManager>.Instance.PlayerAD(AdType.SignIn, VideoCallBack);
        if (isSendEvent)
        {
            isSendEvent = false;
            CollectInfoEvent.SendEvent(CollectEventType.AD_Signin_Click);
        }
    }

    private void VideoCallBack(bool result, bool isLoadFail)
    {
        if (result)
        {
            itemList[curSelectIndex].ItemClick(3);
            SetData();
            this.AnimationGetAward(true);
            CollectInfoEvent.SendEvent(CollectEventType.AD_Signin);
            return;
        }
        else
        {
            // From the second failed load onward in one showing, the normal reward is granted
            // instead.
            if (isLoadFail)
            {
                this.adCount++;
                if (this.adCount > 1)
                {
                    this.itemList[this.curSelectIndex].ItemClick(1);
                    this.SetData();
                }
            }
        }
        isClick = false;
    }

    public void CloseClick()
    {
        MonoSingletonBase<UIManager>.Instance.HidePanel();
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        CollectInfoEvent.SendEvent(CollectEventType.Sign_N);
    }

    void AnimationGetAward(bool isAdd = false)
    {
        var infoBar = transform.GetComponentInChildren<InfoBar>();
        if (infoBar != null)
        {
            infoBar.PlayGetJewelAnimation(adGetGO.transform.position, isAdd);
        }
        // Unlike GetClick, this schedules the one-second close even when no InfoBar is found.
        Sequence seq = DOTween.Sequence();
        seq.PrependInterval(1f);
        seq.AppendCallback(() => { MonoSingletonBase<UIManager>.Instance.HidePanel(); });
        AudioManager.Instance.PlaySound(SoundName.GetAward);
    }
}
