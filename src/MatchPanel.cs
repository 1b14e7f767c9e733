/*
 * Drives the matchmaking screen shown before a race. It counts elapsed seconds on screen until the
 * ApplicationStarted event fires, then shows a success text and, after one second, switches to the
 * game panel and the second background track. Start also records the game's start in PlayerData,
 * bumps per-mode counters, feeds the mission checker and sends start-of-game analytics events with
 * bucketed game counts. The ApplicationStarted handler is attached in Start and removed in
 * OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Telretor;
using TMPro;

public class MatchPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance; nothing here clears it.
    /// </summary>
    public static MatchPanel Instance;
    public TextMeshProUGUI timeTxt;
    private bool isTimer = false;
    private int timeCount = 0;
    private float totalTime = 0;
    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        Subscribe();
        MonoSingletonBase<ResourcesManager>.Instance.Load("Game/ApplicationManager", "ApplicationManager");
        timeTxt.text = SingletonBase<LanguageData>.Instance.GetText("UseTime") + "： 00:00";
        isTimer = true;
        timeCount = 0;
        totalTime = 0;

        // GameCount is incremented before the analytics calls below, so the events report a count
        // that includes this game.
        SingletonBase<PlayerData>.Instance.GameTS = Util.DateTime2TimeStamp(System.DateTime.Now);
        SingletonBase<PlayerData>.Instance.GameCount += 1;
        MonoSingletonBase<MissionCheckMgr>.Instance.CheckMission(MissionType.GameCount);
        if (SingletonBase<PlayerData>.Instance.GameMode == GameMode.LevelMode)
        {
            SingletonBase<PlayerData>.Instance.LevelGameCount += 1;
        }
        else
        {
            SingletonBase<PlayerData>.Instance.DistanceGameCount += 1;
            MonoSingletonBase<MissionCheckMgr>.Instance.CheckMission(MissionType.DistanceGame, 1);
        }
        // The bounds check keeps the scene index inside SceneFinishCountList; an out-of-range
        // scene skips the increment.
        if(SingletonBase<PlayerData>.Instance.GameMode == GameMode.LevelMode && SingletonBase<PlayerData>.Instance.GameScene < SingletonBase<PlayerData>.Instance.SceneFinishCountList.Count)
        {
            SingletonBase<PlayerData>.Instance.SceneFinishCountList[SingletonBase<PlayerData>.Instance.GameScene] += 1;
        }
        SingletonBase<PlayerData>.Instance.isRotateTip = SingletonBase<PlayerData>.Instance.RotateTipTS > 0;

        CollectInfoEvent.SendEvent(CollectEventType.StartPlay, "GameCount",GetGameCountRange(SingletonBase<PlayerData>.Instance.GameCount));
        CollectInfoEvent.SendEventWithCount(CollectEventType.StartPlay_, GetGameCountRangeEvent(SingletonBase<PlayerData>.Instance.GameCount));
        if (SingletonBase<PlayerData>.Instance.PlayerLevel == 1)
        {
             CollectInfoEvent.SendEvent(CollectEventType.LevelOneStartPlay, "GameCount", GetGameCountRange(SingletonBase<PlayerData>.Instance.GameCount));
        }

        if(SingletonBase<PlayerData>.Instance.GameMode == GameMode.EndLessMode)
        {
            SingletonBase<PlayerData>.Instance.EndLessAcount = SingletonBase<PlayerData>.Instance.EndLessAcount + 1;
            CollectInfoEvent.SendEvent(CollectEventType.ArcadeAccount, "Acount", SingletonBase<PlayerData>.Instance.EndLessAcount.ToString());
        }
    }

    /// <summary>
    /// Buckets a game count into an analytics label: 1 to 10 pass through as the number, e.g. 7
    /// gives "7", 15 gives "11~20", 75 gives "51~100" and 150 gives "101~max".
    /// </summary>
    string GetGameCountRange(int gameCount)
    {
        if(gameCount < 11)
        {
            return gameCount.ToString();
        }
        if(gameCount < 21)
        {
            return  "11~20";
        }
        if (gameCount < 51)
        {
            return "21~50";
        }
        if (gameCount < 101)
        {
            return "51~100";
        }
        return "101~max";
    }

    /// <summary>
    /// Same buckets as GetGameCountRange, but each is labelled by its lower bound, e.g. 35 gives
    /// "21" and 150 gives "101".
    /// </summary>
    string GetGameCountRangeEvent(int gameCount)
    {
        if (gameCount < 11)
        {
            return gameCount.ToString();
        }
        if (gameCount < 21)
        {
            return "11";
        }
        if (gameCount < 51)
        {
            return "21";
        }
        if (gameCount < 101)
        {
            return "51";
        }
        return "101";
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void Subscribe()
    {
        Telretor.Events.ApplicationStarted += OnApplicationStarted;
    }

    private void Unsubscribe()
    {
        Telretor.Events.ApplicationStarted -= OnApplicationStarted;
    }

    private void OnApplicationStarted()
    {
        isTimer = false;
        timeTxt.text = SingletonBase<LanguageData>.Instance.GetText("MatchSuccess");
        // The coroutine is started by its name as a string, so renaming IELoadDown breaks this
        // call without a compile error.
        StartCoroutine("IELoadDown");
    }

    void Update()
    {
        if (isTimer)
        {
            totalTime += Time.deltaTime;
            // totalTime holds fractional seconds and timeCount the whole seconds shown; at most
            // one second is added per frame, e.g. after 75 s the text reads 01:15.
            if (totalTime - timeCount >= 1)
            {
                timeCount++;
                timeTxt.text = SingletonBase<LanguageData>.Instance.GetText("UseTime") + "： " + string.Format("{0:00}:{1:00}", timeCount / 60, timeCount % 60);
            }
        }
    }

    private IEnumerator IELoadDown()
    {
        // Leaves the success text visible for one second before the game panel replaces this
        // panel.
        yield return new WaitForSeconds(1.0f);
        MonoSingletonBase<GameUIManager>.Instance.ShowPanel(PanelType.GamePanel);
        gameObject.SetActive(false);
        AudioManager.Instance.StopMusic();
        AudioManager.Instance.PlayMusic(MusicName.BGM2);
    }
}
