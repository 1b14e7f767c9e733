/*
 * Drives one row of the online-time reward list. SetData looks up the row's required minutes,
 * reward type and amount, writes the title, description and icon, and sets the button to
 * claimable, claimed or locked using PlayerData's online seconds and claim flags. While enabled,
 * the row listens to PlayerData.OnlineTimeChange so a locked row redraws itself once enough time
 * has passed. Claiming sets the claim flag, pays coins or jewels, and asks the panel to resort
 * with isReward as the sort key.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class OnlineRewardItem : MonoBehaviour
{
    public TextMeshProUGUI titleTxt;
    public TextMeshProUGUI descTxt;
    public TextMeshProUGUI btnTxt;
    public Image icon;
    public Image btnImage;
    public Button rewardBtn;
    /// <summary>
    /// Holds 0 for unclaimed and 1 for claimed. OnlineRewardPanel sorts on this value, so claimed
    /// rows move below unclaimed ones.
    /// </summary>
    public int isReward = 0;
    /// <summary>
    /// This is the reward id, starting at 1, which is why OnlineRewardList is indexed with index -
    /// 1.
    /// </summary>
    public int index = 0;
    /// <summary>
    /// Becomes true once the required time is reached, whether or not the reward is claimed, and
    /// stops OnlineTimeChange from redrawing the row again.
    /// </summary>
    private bool canReward = false;
    /// <summary>
    /// Subscribing in OnEnable and unsubscribing in OnDisable ties the handler to the row being
    /// active, so a disabled row gets no time updates.
    /// </summary>
    private void OnEnable()
    {
        SingletonBase<PlayerData>.Instance.OnlineTimeChange += OnlineTimeChange;
    }
    private void OnDisable()
    {
        SingletonBase<PlayerData>.Instance.OnlineTimeChange -= OnlineTimeChange;
    }
    public void SetData(int id)
    {
        isReward = 0;
        index = id;
        int time = SingletonBase<OnlineRewardData>.Instance.GetTime(id);
        titleTxt.text = string.Format(SingletonBase<LanguageData>.Instance.GetText("OnlineTitle"), time.ToString());
        // English titles get a plural "s" for every id above 1; this depends on the row index, not
        // on the time value.
        if(BuildSetting.Instance.languageType == LanguageType.English && index > 1)
        {
            titleTxt.text += "s";
        }
        titleTxt.fontSize = BuildSetting.Instance.languageType == LanguageType.Chinese ? 36 : 25;
        string type = SingletonBase<OnlineRewardData>.Instance.GetRewardType(id);
        int rewardCount = SingletonBase<OnlineRewardData>.Instance.GetRewardNum(id);
        // Type "1" is a coin reward worth rewardCount seconds of current car earnings, so 60 at 5
        // per second shows 300. Any other type is a flat jewel count.
        if (type == "1")
        {
            descTxt.text = string.Format(SingletonBase<LanguageData>.Instance.GetText(SingletonBase<OnlineRewardData>.Instance.GetDesc(id)),
            (rewardCount * SingletonBase<CarHelper>.Instance.GetCarEarnPerSecond()).Format());
            icon.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "turn_coin");
        }
        else
        {
            descTxt.text = string.Format(SingletonBase<LanguageData>.Instance.GetText(SingletonBase<OnlineRewardData>.Instance.GetDesc(id)),
            rewardCount.ToString());
            icon.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "turn_jewel");
        }
        icon.SetNativeSize();
        // Reward times are in minutes while OnlineTime is in seconds, so a 5-minute reward unlocks
        // at 300.
        if (SingletonBase<PlayerData>.Instance.OnlineTime >= time*60)
        {
            if (SingletonBase<PlayerData>.Instance.OnlineRewardList[id-1]==0)
            {
                rewardBtn.interactable = true;
                btnTxt.text = SingletonBase<LanguageData>.Instance.GetText("GetReward1");
                btnImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "btn_yellow");

            }else
            {
                isReward = 1;
                rewardBtn.interactable = false;
                btnTxt.text = SingletonBase<LanguageData>.Instance.GetText("GetReward2");
                btnImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "btn-grey");
            }
            canReward = true;
        }
        else
        {
            canReward = false;
            rewardBtn.interactable = false;
            btnTxt.text = SingletonBase<LanguageData>.Instance.GetText("GetReward1");
            btnImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "btn-grey");
        }
    }

    private void OnlineTimeChange(int time)
    {
        if (canReward)
        {
            return;
        }
        // Uses the same minutes-to-seconds check as SetData, and SetData then redraws the row in
        // its unlocked state.
        if (time >= SingletonBase<OnlineRewardData>.Instance.GetTime(index)*60)
        {
            canReward = true;
            SetData(index);
        }

    }

    public void GetBtnOnclick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        isReward = 1;
        // The claim flag is written before paying, so the next SetData keeps the row marked as
        // claimed.
        SingletonBase<PlayerData>.Instance.OnlineRewardList[index - 1] = 1;
        rewardBtn.interactable = false;
        btnTxt.text = SingletonBase<LanguageData>.Instance.GetText("GetReward2");
        btnImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "btn-grey");
        if (SingletonBase<OnlineRewardData>.Instance.GetRewardType(index) == "1")
        {
            AnimationGetAward(true);
            // The coin amount uses the earnings rate at claim time, which can differ from the rate
            // shown when the row was drawn.
            SingletonBase<PlayerData>.Instance.Coin += SingletonBase<OnlineRewardData>.Instance.GetRewardNum(index) * SingletonBase<CarHelper>.Instance.GetCarEarnPerSecond();
        }
        else
        {
            AnimationGetAward();
            SingletonBase<PlayerData>.Instance.Jewel += SingletonBase<OnlineRewardData>.Instance.GetRewardNum(index);
        }
        // Refreshes the main panel's online-reward state, then resorts the list so this
        // now-claimed row moves down.
        MainPanel.Instance.SetOnlineRewardTime();
        OnlineRewardPanel.Instance.SortList();
    }

    void AnimationGetAward(bool isCoin = false)
    {
        InfoBar infoBar = OnlineRewardPanel.Instance.GetComponentInChildren<InfoBar>();
        if (infoBar != null)
        {
            if (isCoin)
            {
                infoBar.PlayGetCoinAnimation(btnTxt.transform.position, true);
            }
            else
            {
                infoBar.PlayGetJewelAnimation(btnTxt.transform.position, true);
            }
        }     
        AudioManager.Instance.PlaySound(SoundName.GetAward);
    }
}
