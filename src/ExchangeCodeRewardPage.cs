/*
 * Steps through the reward list from ExchangeCodeRewardData one entry at a time. Show restarts at
 * the first entry, each GetOnClick credits the current entry to PlayerData and moves on, and the
 * page hides itself once the index passes the end. Init must run before Show, because ShowReward
 * and GetOnClick both read rewardList.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ExchangeCodeRewardPage : BasePage
{
    public TextMeshProUGUI descText;
    public Image icon;

    List<ExchangeCodeRewardItem> rewardList;
    int index;

    public override void Init()
    {
        base.Init();
        rewardList = ExchangeCodeRewardData.Instance.GetRewardList();
    }

    public override void Show()
    {
        base.Show();
        index = 0;
        ShowReward();
    }

    void ShowReward()
    {
        // An empty list hides the page at once; with three entries, the third claim moves index to
        // 3 and hides it.
        if (index >= rewardList.Count)
        {
            Hide();
            return;
        }

        icon.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, rewardList[index].iconSprite);
        icon.SetNativeSize();
        icon.transform.localScale = new Vector3(rewardList[index].scale, rewardList[index].scale, rewardList[index].scale);

        descText.text = rewardList[index].node;
    }

    public void GetOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        // rewardId 1 adds car boxes and triggers JudgeDropRichCar, 2 adds jewels and 3 adds coins;
        // any other id credits nothing but still advances.
        switch (rewardList[index].rewardId)
        {
            case 1:
                PlayerData.Instance.CarBoxNum += rewardList[index].rewardCount;
                EventManager.Trigger("JudgeDropRichCar");
                break;
            case 2:
                PlayerData.Instance.Jewel += rewardList[index].rewardCount;
                break;
            case 3:
                PlayerData.Instance.Coin += rewardList[index].rewardCount;
                break;
        }
        index++;
        ShowReward();
    }
}
