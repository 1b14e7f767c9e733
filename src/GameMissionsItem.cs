/*
 * Tracks one in-game mission row. Init loads its text, target and type and resets it to
 * unfinished. CheckMissions takes progress events, marks the row green when the mission is done
 * and pays its reward into the GamePanel once.
 */
using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;
using TMPro;


public class GameMissionsItem : MonoBehaviour
{
  public TextMeshProUGUI descText;
  public TextMeshProUGUI countText;
  public Image icon;
  private int missionsId;
  private int missionType = 1;
  private int needNum;
  private int completeNum;
  private bool isFinish;
  private int index;

  public void Init(int id, int index)
  {
    isFinish = false;
    missionsId = id;
    this.index = index;
    missionType = SingletonBase<GameMissionsData>.Instance.GetType(missionsId);
    descText.text = SingletonBase<LanguageData>.Instance.GetText(SingletonBase<GameMissionsData>.Instance.GetDesc(missionsId));
    descText.color = Color.white;
    descText.fontSize = BuildSetting.Instance.languageType == LanguageType.English ? 25 : 20;
    needNum = SingletonBase<GameMissionsData>.Instance.GetGetNum(missionsId);
    completeNum = 0;
    countText.color = Color.white;
    countText.text = string.Format("0/{0}", needNum);
    if (SingletonBase<GameMissionsData>.Instance.GetType(missionsId) == (int)GameMissionsType.Rank)
    {
      // Rank missions hide the counter, because their progress is a single reported value rather
      // than a running total.
      countText.gameObject.SetActive(false);
    }
    else
    {
      countText.gameObject.SetActive(true);
    }
    icon.color = Color.black;
  }

  public void CheckMissions(int type, int count = 1)
  {
    // Events of another type, and any event after completion, are ignored, so the reward is paid
    // at most once per Init.
    if (missionType != type || isFinish) return;
    bool isOK = false;
    if (missionType == (int)GameMissionsType.Rank)
    {
      // Rank progress replaces the stored value and completes at or below needNum. With needNum 3,
      // a count of 2 finishes the mission and a count of 4 does not.
      completeNum = count;
      if (completeNum <= needNum)
      {
        isOK = true;
      }
    }
    else
    {
      // Other types accumulate: with needNum 5, counts of 3 then 2 reach 5 and finish the mission.
      completeNum += count;
      if (completeNum >= needNum)
      {
        isOK = true;
      }
    }
    if (isOK)
    {
      isFinish = true;
      completeNum = needNum;
      countText.color = Color.green;
      descText.color = Color.green;
      icon.color = Color.white;
      // The reward array holds the type, then the amount. Type 2 adds coins to the progress bar,
      // and any other type adds game jewels.
      var reward_type = SingletonBase<GameMissionsData>.Instance.GetReward(missionsId)[0];
      var reward_num = SingletonBase<GameMissionsData>.Instance.GetReward(missionsId)[1];
      if (reward_type == 2)
      {
        GamePanel.Instance.progress.coinCount += reward_num;
        GamePanel.Instance.progress.SetCoinCount();
        GamePanel.Instance.progress.PlayGetCoinAnimation(descText.transform.position);
      }
      else
      {
        GamePanel.Instance.gameJewelCount += reward_num;
      }
      GamePanel.Instance.ShowMissionReward(index, reward_type, reward_num);
    }
    countText.text = completeNum + "/" + needNum;
  }
}
