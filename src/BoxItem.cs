/*
 * Drives a reward box sitting on a seat: it plays an appear animation, switches to a looping idle,
 * and opens itself on a timer unless the player taps it first. Opening goes through SeatPanel with
 * the seat index and box type stored by Init, and tapping a Rich box also offers either an ad or a
 * panel for extra boxes.
 */
using DG.Tweening;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;

public class BoxItem : MonoBehaviour
{
    public UnityArmatureComponent boxArmature;
    private int seatIndex;
    private CarBoxType boxType;

    public void Init(int seatIndex, CarBoxType boxType)
    {
        this.seatIndex = seatIndex;
        this.boxType = boxType;
        boxArmature.armatureName = "xiangzi";
        boxArmature.animation.Play("chuxian", 1);
        // Invoke looks methods up by name, so renaming Idle or OpenBox silently stops these
        // timers. Play with 1 runs the appear clip once, and Idle then loops with -1.
        Invoke("Idle", 2f);
        if (boxType == CarBoxType.Rich)
        {
            Invoke("OpenBox",15f);
        }
        else
        {
            if (SeatPanel.Instance.isAuto)
            {
                Invoke("OpenBox",1f);
            }
            else
            {
                Invoke("OpenBox",10f);
            }
        }
    }

    private void Idle()
    {
        boxArmature.animation.Play("idle",-1);
    }

    private void OpenBox()
    {
        SeatPanel.Instance.OpenBox(seatIndex, transform, boxType);
        if(MonoSingletonBase<UIManager>.Instance.curUIPanelType == PanelType.MainPanel)
            MonoSingletonBase<SceneParticleController>.Instance.PlayParticle("UI_Upgrade01", transform.position, 3);
    }

    public void OpenOnClick()
    {
        // Cancelling first keeps the timed open from firing a second time after this manual open.
        CancelInvoke("OpenBox");
        OpenBox();
        if (boxType == CarBoxType.Rich)
        {
            if (BuildSetting.Instance.ADShowType == TestType.B)
            {
                MonoSingletonBase<AdManager>.Instance.PlayerAD(AdType.RichBox, VideoCallback);
                CollectInfoEvent.SendEvent(CollectEventType.AD_Deluxe_Click);
            }
            else
            {
                MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.RichBoxPanel);
            }
        }
    }
    
    private void VideoCallback(bool result, bool isLoadFail)
    {
        // The ad result and the load-failure flag are separate: a failed load shows a tip, while a
        // plain refusal does nothing.
        if (result)
        {
            // 奖励豪华车箱4个
            SingletonBase<PlayerData>.Instance.CarBoxNum += 4;
            EventManager.Trigger("JudgeDropRichCar");
            CollectInfoEvent.SendEvent(CollectEventType.FreeCarBox, "OpenType", "Video");
            CollectInfoEvent.SendEvent(CollectEventType.AD_Deluxe);
            TipsPanel.Instance.ShowHintTips(2);
        }
        else if (isLoadFail)
        {
            TipsPanel.Instance.ShowTips(SingletonBase<LanguageData>.Instance.GetText("Tips14"));
        }
    }
}
