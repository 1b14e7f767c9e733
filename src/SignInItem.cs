/*
 * Shows one day of the daily sign-in list and pays that day's reward when clicked. SetData reads
 * the award type, count and icon from DailySignData and the texts from LanguageData, keeping
 * itemId and awardType for the click. SetState and SetSelect only toggle the claimed mark and the
 * selection frame. ItemClick pays only when SetState last gave CanGet. The state starts at 0,
 * which is none of the SignState values, so an item that SetState never reached never pays.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public enum SignState
{
    CanGet = 1, //可领取
    HasGet = 2, //领取过
    CanNotGet = 3, //不能领取
}


public class SignInItem : MonoBehaviour
{
    public TextMeshProUGUI dayTxt;
    public TextMeshProUGUI countTxt;
    public TextMeshProUGUI maskText;
    public Image iconImg;
    public GameObject markGO;
    public GameObject selectBoxGO;

    private int itemId;
    private SignState state;
    private int awardType;

    public void SetData(int itemId)
    {
        this.itemId = itemId;
        // awardType drives the switch below and the one in ItemClick. A value other than 1, 2 or 3
        // leaves the count text as it was and grants nothing, though the sign index still
        // advances.
        awardType = DailySignData.Instance.GetAwardType(itemId);

        string dayInfo = LanguageData.Instance.GetText("dayIndex");
        // The dayIndex text is a format string whose {0} receives the day number.
        dayTxt.text= string.Format(dayInfo, itemId);
        
        switch (awardType)
        {
            case 1://Coin&Jewel
                countTxt.text= "x"+ DailySignData.Instance.GetAwardPropCount(itemId);
                iconImg.transform.localScale = Vector3.one;
                break;
            case 2://车
                string carInfo= LanguageData.Instance.GetText("SecretCar");
                countTxt.text = string.Format(carInfo, DailySignData.Instance.GetAwardPropCount(itemId));
                // Only the car and character cases set the font size by language, so the coin case
                // keeps whatever size the text had before.
                countTxt.fontSize = BuildSetting.Instance.languageType == LanguageType.English ? 18 : 26;
                iconImg.transform.localScale = Vector3.one;
                break;
            case 3://角色
                countTxt.text = LanguageData.Instance.GetText("SecretMan");
                countTxt.fontSize = BuildSetting.Instance.languageType == LanguageType.English ? 18 : 26;
                // The character icon is shrunk through its transform scale, and SetNativeSize
                // below changes only the rect size, so this scale stays.
                iconImg.transform.localScale = new Vector3(0.9f,0.9f,0.9f);
                break;
        }
  
        string spriteName = DailySignData.Instance.GetAwardIconName(itemId);
        iconImg.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, spriteName);
        iconImg.SetNativeSize();
        maskText.fontSize = BuildSetting.Instance.languageType == LanguageType.English ? 14 : 10;
    }
    
    public void SetState(SignState state)
    {
        this.state = state;
        // The mark shows only for HasGet; CanGet and CanNotGet both hide it.
        markGO.SetActive(this.state == SignState.HasGet);
    }
    
    public void SetSelect(bool isSelect)
    {
        selectBoxGO.SetActive(isSelect);
    }

    /// <summary>
    /// multi 1 is the free claim, 2 the doubled video claim, any other value the triple amount,
    /// which sends no analytics event.
    /// </summary>
    public void ItemClick(int multi=1)
    {
        Debug.Log("SiginItem Click " + itemId);
        // Only a claimable day pays out; repeated clicks on claimed days do nothing.
        if (state != SignState.CanGet)
        {
            return;
        }

        // ItemClick never changes state itself, so the guard above blocks a second claim only if
        // the caller sets HasGet afterwards.
        PlayerInfoParam playerInfo = PlayerData.Instance.GetPlayerInfo();
        // Sign index and timestamp move before granting, and everything is saved at the end.
        playerInfo.dailySignIndex++;
        // The stamp comes from local time through Util.Tick2TimeStamp.
        playerInfo.lastDailySignTS = Util.Tick2TimeStamp(DateTime.Now.Ticks);
        int awardPropId=DailySignData.Instance.GetAwardPropID(itemId);
        int awardPropCount=0;
        // The multiplier picks which count to read. For example, multi 2 reads the doubled count
        // and logs the claim as Video.
        if (multi == 1)
        {
            awardPropCount = DailySignData.Instance.GetAwardPropCount(itemId);
            CollectInfoEvent.SendEvent(CollectEventType.DaysLogin, new string[]
            {
                "SignDay",itemId.ToString(),
                "SignType","Free"
            });
        }
        else if (multi == 2)
        {
            awardPropCount = DailySignData.Instance.GetAwardPropCountDouble(itemId);

            CollectInfoEvent.SendEvent(CollectEventType.DaysLogin, new string[]
            {
                "SignDay",itemId.ToString(),
                "SignType","Video"
            });
        }
        else
        {
            awardPropCount =DailySignData.Instance.GetAwardPropCountTriple(itemId);
        }

        switch (awardType)
        {
            case 1:
                // In the coin case only prop ids 1 and 2 pay; any other id pays nothing.
                if (awardPropId == 1)
                {
                    //增加游戏币
                    PlayerData.Instance.Coin += awardPropCount;
                }
                else if (awardPropId == 2)
                {
                    //增加钻石
                    PlayerData.Instance.Jewel += awardPropCount;
                }

                break;
            case 2:
                //车
                PlayerData.Instance.SignInCarId = PlayerData.Instance.MaxCarId;
                PlayerData.Instance.SignInCarBoxNum += awardPropCount; 
                EventManager.Trigger("JudgeDropRichCar");
                break;
            case 3:
                //角色
                PlayerData.Instance.CharactorList[2] = 1; 
                CarSelectPanel.Instance.SetShowCharactorInfo();
                break;
        }
        
        PlayerData.Instance.SaveData();
    }
}
