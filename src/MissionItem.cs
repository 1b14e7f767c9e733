/*
 * One row in a mission or achievement list. It reads the mission definition from MissionData and
 * progress from PlayerData, then sets text, icon, progress bar, award icons and which button
 * variant is visible. Init binds the row to a mission id and subscribes it to that mission's
 * "MissionCheck" event, so progress changes redraw it. ItemClick pays out the award for a
 * completed, unclaimed mission, records the claim, saves and asks MissionPanel to refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MissionItem : MonoBehaviour
{
    public Image iconImg;
    public Image awardImg;
    public TextMeshProUGUI nameTxt;
    public TextMeshProUGUI descTxt;
    public TextMeshProUGUI progressTxt;
    public TextMeshProUGUI awardCountTxt;
    public Transform btnTransform;
    public Transform coinTransform;
    public Transform jewelTransform;
    public Transform unlockCoinTransform;
    public Transform unlockjewelTransform;
    public Slider progressSlider;
    public int id;
    /// <summary>
    /// Recomputed by SetData; list owners sort rows by it and HasCanGet reads it.
    /// </summary>
    public MissionState missionState = MissionState.UnFinish;

    /// <summary>
    /// Only changes the spacing of English descriptions.
    /// </summary>
    private bool isMission;

    public void Init(int missionId,bool isMission = false)
    {
        id = missionId;
        this.isMission = isMission;
        // MissionCheckMgr triggers this event name after changing the mission's count, which makes
        // the row redraw itself.
        EventManager.Add("MissionCheck" + missionId, MissionCountChange);
        SetData();
    }

    void MissionCountChange()
    {
        SetData();
    }

    public void SetData()
    {
        // Without an active MissionPanel, the row is left unchanged.
        if (MissionPanel.Instance == null)
        {
            return;
        }
        if (id == 2)
        {
            gameObject.SetActive(BuildSetting.Instance.IsShowAdIcon);
        }
        string missionName = SingletonBase<MissionData>.Instance.Get_task_name(id);
        nameTxt.text = SingletonBase<LanguageData>.Instance.GetText(missionName);
        nameTxt.fontSize = BuildSetting.Instance.languageType == LanguageType.English ? 22 : 30;

        // Index 0 is a car id and index 1 the required count; the description template takes the
        // count as {0} and the car id as {1}.
        int[] missionNumbers = SingletonBase<MissionData>.Instance.Get_complete_condition(id);
        int missionCount = missionNumbers[1];
        int carId = missionNumbers[0];
        string taskDescTxt = SingletonBase<LanguageData>.Instance.GetText(SingletonBase<MissionData>.Instance.Get_task_desc(id));
        descTxt.text = string.Format(taskDescTxt, missionCount, carId);
        descTxt.fontSize = BuildSetting.Instance.languageType == LanguageType.English ? 18 : 20;
        if(BuildSetting.Instance.languageType == LanguageType.English && isMission)
        {
            descTxt.characterSpacing = -2;
            descTxt.wordSpacing = -10;
        }
        else
        {
            descTxt.characterSpacing = 0;
            descTxt.wordSpacing = 0;
        }
        string missionIconName = SingletonBase<MissionData>.Instance.Get_mission_icon(id);
        iconImg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, missionIconName);
        iconImg.SetNativeSize();

        int missionFinishCount = SingletonBase<PlayerData>.Instance.GetMissionFinishCount(id);
        bool isFinished = missionFinishCount >= missionCount;
        // Displayed progress is capped at the target, e.g. 12 done of 10 shows "10/10" and a full
        // slider; isFinished was taken before the cap.
        missionFinishCount = missionFinishCount > missionCount ? missionCount : missionFinishCount;
        progressTxt.text = missionFinishCount +"/"+ missionCount;
        progressSlider.value = Mathf.Clamp01(missionFinishCount / (float)missionCount);
        // Unfinished comes first; a finished mission is HasGet once claimed, otherwise CanGet,
        // which also raises the red-point event.
        if (!isFinished)
        {
            missionState = MissionState.UnFinish;
        }
        else if (SingletonBase<PlayerData>.Instance.GetMissionFinishState(id))
        {
            missionState = MissionState.HasGet;
        }
        else
        {
            missionState = MissionState.CanGet;
            EventManager.Trigger("MissionRedPoint");
        }

        // Shows the button child whose index equals the state's numeric value and hides the rest,
        // so the child order must follow the MissionState enum order.
        for (int i = 0; i < btnTransform.childCount; i++)
        {
            if (i == (int)missionState)
            {
                btnTransform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                btnTransform.GetChild(i).gameObject.SetActive(false);
            }
        }

        // Index 0 is the award type, 1 meaning coin and any other value jewel; index 1 is the
        // amount.
        int[] taskAward = SingletonBase<MissionData>.Instance.Get_comm_award(id);
        int awardType = taskAward[0];
        string awardCount = Util.Format(taskAward[1]);
        bool isCoin = awardType == 1;

        coinTransform.gameObject.SetActive(isCoin);
        jewelTransform.gameObject.SetActive(!isCoin);
        unlockCoinTransform.gameObject.SetActive(isCoin);
        unlockjewelTransform.gameObject.SetActive(!isCoin);

        if (isCoin)
        {
            coinTransform.GetComponentInChildren<TextMeshProUGUI>(true).text = awardCount;
            unlockCoinTransform.GetComponentInChildren<TextMeshProUGUI>(true).text = awardCount;
        }
        else
        {
            jewelTransform.GetComponentInChildren<TextMeshProUGUI>(true).text = awardCount;
            unlockjewelTransform.GetComponentInChildren<TextMeshProUGUI>(true).text = awardCount;
        }

        // Child 2 of the button holder gets a language-dependent font size.
        btnTransform.GetChild(2).GetComponentInChildren<TextMeshProUGUI>(true).fontSize = BuildSetting.Instance.languageType == LanguageType.English ? 20 : 30;
    }
    public void ItemClick()
    {
        if (missionState != MissionState.CanGet)
        {
            return;
        }
        // May be null; the award is still paid, and only the fly-to-bar animation is skipped.
        InfoBar infoBar = MissionPanel.Instance.transform.GetComponentInChildren<InfoBar>();
        // The claim is recorded before the payout, and both are saved together below.
        SingletonBase<PlayerData>.Instance.SetMissionFinishState(id, true);
        int[] taskAward = SingletonBase<MissionData>.Instance.Get_comm_award(id);
        int awardType = taskAward[0];
        int awardCount = taskAward[1];
        if (awardType == 1)
        {
            SingletonBase<PlayerData>.Instance.Coin += awardCount;
            if (infoBar != null)
            {
                infoBar.PlayGetCoinAnimation(btnTransform.position, false);
            }
        }
        else
        {
            SingletonBase<PlayerData>.Instance.Jewel += awardCount;
            if (infoBar != null)
            {
                infoBar.PlayGetJewelAnimation(btnTransform.position, false);
            }
        }
        AudioManager.Instance.PlaySound(SoundName.GetAward);
        SingletonBase<PlayerData>.Instance.SaveData();
        missionState = MissionState.HasGet;
        MissionPanel.Instance.RefreshData();
        EventManager.Trigger("MissionRedPoint");
        CollectInfoEvent.SendEvent(CollectEventType.Mission, "MissionId", id.ToString());
    }
}
