/*
 * Runs the in-game HUD: on first show after Init it either plays a three-step start countdown or
 * opens a guide, and it owns the mission list, reward popup, swipe hint and rotation hints. Init
 * must run before Show, because it sets the static Instance, picks the A or B set of rotation-tip
 * objects from BuildSetting and fills the mission list that CheckGameMissions walks. The countdown
 * coroutine ends in EndDownTime, which re-enables controls, raises the game event and runs any
 * callback handed to StartDownTime. One unscaled second later, EndDownTime may show the swipe
 * hint.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Principal;
using DG.Tweening;
using Telretor.Application.Managers;
using PathologicalGames;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GamePanel : BasePanel
{
    /// <summary>
    /// Set in Init; the delayed hint in EndDownTime goes through it, so Init has to have run first.
    /// </summary>
    public static GamePanel Instance;
    public Image numberImg;
    public Progress progress;

    public GameObject downTime;
    public GameObject control;
    public GameObject tip;
    public GameObject finger;

    public GameObject rotateTip1;
    public GameObject rotatePerfectTip1;

    public GameObject rotateTip2;
    public GameObject rotatePerfectTip2;

    public Transform rotatePoint1;
    public Transform rotatePoint2;

    public Transform missionsParent;
    public Transform missionsTip;
    public TextMeshProUGUI rewardCountText;
    public Image rewardImage;

    public int gameJewelCount;
    /// <summary>
    /// Zeroed by Init and raised by one on each ShowMissionReward call, so it counts rewards shown
    /// since the last Init.
    /// </summary>
    public int completeMissonsCount;

    /// <summary>
    /// Starting value for the countdown; with 3 the coroutine shows 3, 2, 1 about half a second
    /// apart.
    /// </summary>
    private int MaxTimeSecond = 3;
    private int curLeftTime;

    private bool isUpdateDownTime;
    private int frameIndex;

    private List<GameMissionsItem> missionsItemList = new List<GameMissionsItem>();

    /// <summary>
    /// Held from StartDownTime until EndDownTime runs it once and clears it; a second StartDownTime
    /// before then replaces it.
    /// </summary>
    private Action downTimeCallback;

    /// <summary>
    /// True from Init until the first Show, which uses it so the countdown or guide happens only
    /// once per Init.
    /// </summary>
    private bool isFirstInter;

    private Tweener fingerTwn;

    private SpawnPool psPool;

    private Transform rotatePs;

    /// <summary>
    /// Chosen once in Init from the numbered A or B objects; the rotation-tip methods work only on
    /// these three fields.
    /// </summary>
    private GameObject rotateTip;

    private GameObject rotatePerfectTip;

    private Transform rotatePoint;

    /// <summary>
    /// Kept so a new reward popup can stop the previous slide before starting its own.
    /// </summary>
    private Tweener rewardTipTwn;

    public override void Init()
    {
        Instance = this;
        base.Init();
        progress.Init();
        gameJewelCount = 0;
        completeMissonsCount = 0;
        missionsParent.gameObject.SetActive(true);
        SetMissions();
        isFirstInter = true;
        psPool = PoolManager.Pools["PSPool"];
        // RotateTipTpye picks which tip, perfect zone and pivot the rest of the panel uses.
        if (BuildSetting.Instance.RotateTipTpye == TestType.A)
        {
            rotateTip = rotateTip1;
            rotatePerfectTip = rotatePerfectTip1;
            rotatePoint = rotatePoint1;
        }
        else
        {
            rotatePerfectTip = rotatePerfectTip2;
            rotateTip = rotateTip2;
            rotatePoint = rotatePoint2;
        }

        missionsTip.gameObject.SetActive(false);
    }

    public override void Show()
    {
        base.Show();
        progress.Show();

        // On the first show, guide type A counts down unless this is the tutorial, and type B
        // counts down only above level 4; both clear isFirstInter, so the guide block below is
        // skipped.
        if (BuildSetting.Instance.GameGuideType == TestType.A)
        {
            if (isFirstInter && !LevelsManager.isTutorial)
            {
                StartDownTime();
                isFirstInter = false;
            }
        }
        else
        {
            if (isFirstInter && SingletonBase<PlayerData>.Instance.GameLevel > 4)
            {
                StartDownTime();
                isFirstInter = false;
            }
        }


        // Still set only when no countdown started, so this is the guide path: type A can only
        // reach it in the tutorial, and type B only at level 4 or below, and in both cases the
        // mission list ends up hidden.
        if (isFirstInter)
        {
            isFirstInter = false;
            if (BuildSetting.Instance.GameGuideType == TestType.A)
            {
                if (LevelsManager.isTutorial)
                {
                    GamePlayGuidePanel.Instance.ShowGuide(1);
                    GameUIManager.Instance.ShowGuidePanel();
                }

            }
            else
            {
                if (SingletonBase<PlayerData>.Instance.GameLevel <= 4)
                {
                    GamePlayGuidePanel.Instance.ShowTestBGuide(1);
                    GameUIManager.Instance.ShowGuidePanel();
                    missionsParent.gameObject.SetActive(false);
                }
            }

            if (BuildSetting.Instance.GameGuideType == TestType.A || LevelsManager.isTutorial)
            {
                missionsParent.gameObject.SetActive(false);
            }

        }

        // Sends a round-begin event on every Show for levels 0 to 4; higher levels send nothing.
        switch (SingletonBase<PlayerData>.Instance.GameLevel)
        {
            case 0:
                CollectInfoEvent.SendEvent(CollectEventType.Round0_Begin);
                break;
            case 1:
                CollectInfoEvent.SendEvent(CollectEventType.Round1_Begin);
                break;
            case 2:
                CollectInfoEvent.SendEvent(CollectEventType.Round2_Begin);
                break;
            case 3:
                CollectInfoEvent.SendEvent(CollectEventType.Round3_Begin);
                break;
            case 4:
                CollectInfoEvent.SendEvent(CollectEventType.Round4_Begin);
                break;
        }
    }

    /// <summary>
    /// Pairs the children of missionsParent, in sibling order, with mission ids from
    /// GameMissionsData by index, so GetMissions must return at least one id per child; clearing
    /// first makes a repeat call rebuild the list instead of appending.
    /// </summary>
    public void SetMissions()
    {
        missionsItemList.Clear();
        for (int i = 0; i < missionsParent.childCount; i++)
        {
            missionsItemList.Add(missionsParent.GetChild(i).GetComponent<GameMissionsItem>());
        }

        List<int> missionsList = SingletonBase<GameMissionsData>.Instance.GetMissions();
        for (int i = 0; i < missionsItemList.Count; i++)
        {
            missionsItemList[i].Init(missionsList[i], i);
        }
    }

    /// <summary>
    /// Hands the type as an int and the count to every mission item; nothing is counted during the
    /// tutorial.
    /// </summary>
    public void CheckGameMissions(GameMissionsType missionsType, int count = 1)
    {
        if (LevelsManager.isTutorial)
        {
            return;
        }

        for (int i = 0; i < missionsItemList.Count; i++)
        {
            missionsItemList[i].CheckMissions((int)missionsType, count);
        }
    }

    /// <summary>
    /// Places the popup by row, y = -200 - index * 40, so index 0 starts at -200 and index 2 at
    /// -280, then slides it to -135 over one second and hides it.
    /// </summary>
    public void ShowMissionReward(int index, int type, int count)
    {
        completeMissonsCount++;

        // Killing the running slide keeps its OnComplete from hiding the popup that is being shown
        // now.
        rewardTipTwn.Kill();
        missionsTip.gameObject.SetActive(true);
        missionsTip.localPosition = new Vector3(215f, -200 - index * 40, 0f);

        rewardImage.sprite =
            MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, type == 1 ? "jewel" : "money");
        rewardCountText.text = "+" + count;

        rewardTipTwn = missionsTip.DOLocalMoveY(-135f, 1f).OnComplete(() => { missionsTip.gameObject.SetActive(false); });
    }

    public void SetProgress(float progress)
    {
    }

    /// <summary>
    /// Stopping by name before starting means a second call restarts from MaxTimeSecond instead of
    /// running two coroutines; Unity's string-based stop only matches coroutines started by name,
    /// so both calls use nameof.
    /// </summary>
    public void StartDownTime(Action callback = null)
    {
        control.SetActive(false);
        curLeftTime = MaxTimeSecond;
        downTime.gameObject.SetActive(true);
        downTimeCallback = callback;
        StopCoroutine(nameof(IEDownTime));
        StartCoroutine(nameof(IEDownTime));
    }

    /// <summary>
    /// Each pass shows the sprite named reborn_ plus the current number, pops its parent to 1.4
    /// scale and back in 0.5 s, then waits 0.5 s of scaled time; from 3 it shows 3, 2, 1 and
    /// reaches EndDownTime after about 1.5 s.
    /// </summary>
    IEnumerator IEDownTime()
    {
        while (curLeftTime > 0)
        {
            AudioManager.Instance.PlaySound(SoundName.Start01);
            numberImg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, "reborn_" + curLeftTime);
            numberImg.SetNativeSize();

            Sequence showSeq = DOTween.Sequence();
            showSeq.Append(numberImg.transform.parent.DOScale(new Vector3(1.4f, 1.4f, 1.4f), 0.1f));
            showSeq.Append(numberImg.transform.parent.DOScale(Vector3.one, 0.4f));

            curLeftTime--;
            yield return new WaitForSeconds(0.5f);
        }

        EndDownTime();
    }

    private void EndDownTime()
    {
        downTime.gameObject.SetActive(false);
        control.SetActive(true);


        // Mode 2 starts the game timer in progress.
        if (SingletonBase<PlayerData>.Instance.GameMode == 2)
        {
            progress.StartGameTime();
        }

        // The state reads Game only while the OnBotGame handlers run, then goes back to Menu.
        StatesManager.currentState = StatesManager.State.Game;
        Telretor.Application.Events.OnBotGame();
        StatesManager.currentState = StatesManager.State.Menu;
        // Runs and clears the StartDownTime callback so it fires once.
        if (downTimeCallback != null)
        {
            downTimeCallback();
            downTimeCallback = null;
        }

        // After one second of unscaled time, shows the swipe hint if no guide panel is up and the
        // player is still at zero speed.
        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(1);
        sequence.OnComplete(() =>
        {
            if (!GamePlayGuidePanel.Instance.gameObject.activeSelf && PlayerManager.player.currentRegularSpeed == 0)
            {
                Instance.ShowTip();
            }
        });
        sequence.SetUpdate(true);
    }


    /// <summary>
    /// Returns early when the hint is already up, so a second looping finger tween is not started
    /// on top of the first.
    /// </summary>
    public void ShowTip()
    {
        if (tip.activeSelf)
        {
            return;
        }

        tip.SetActive(true);

        finger.transform.localPosition = new Vector3(-228, -13, 0f);

        // Loops forever, swinging the finger between x -228 and 300 every second, until HideTip
        // kills it.
        fingerTwn = finger.transform.DOLocalMoveX(300f, 1f).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// Kills only while the hint is visible, because fingerTwn is created by ShowTip.
    /// </summary>
    public void HideTip()
    {
        if (tip.activeSelf)
        {
            fingerTwn.Kill();
            tip.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the rotation hint turned to z degrees on rotatePoint. It is skipped in endless mode,
    /// and otherwise shown only when the player's isRotateTip is on or a tutorial or perfect guide
    /// is running.
    /// </summary>
    public void ShowRotateTip(float z)
    {
        if (SingletonBase<PlayerData>.Instance.GameMode == GameMode.EndLessMode)
        {
            return;
        }

        if (!SingletonBase<PlayerData>.Instance.isRotateTip && !LevelsManager.isTutorial &&
            !LevelsManager.isPerfectGuide)
        {
            return;
        }

        rotateTip.SetActive(true);
        rotatePoint.eulerAngles = new Vector3(0, 0, z);
        // Guide type A passes the angle to the last tutorial step during the tutorial or perfect
        // guide; type B does so only on the levels equal to the FilpGuide and PerfectGuide values.
        if (BuildSetting.Instance.GameGuideType == TestType.A)
        {
            if (LevelsManager.isTutorial || LevelsManager.isPerfectGuide)
            {
                TutorialManager.ShowLastGuide(z);
            }
        }
        else
        {
            if (SingletonBase<PlayerData>.Instance.GameLevel == (int)GuideMainLine.FilpGuide || SingletonBase<PlayerData>.Instance.GameLevel == (int)GuideMainLine.PerfectGuide)
            {
                TutorialManager.ShowLastGuide(z);
            }
        }

        // The flip text is hidden once a rotation hint appears.
        if (progress.flipText.gameObject.activeSelf)
        {
            progress.flipText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the perfect zone along with the tip, and only while the tip is up.
    /// </summary>
    public void HideRotateTip()
    {
        if (rotateTip.activeSelf)
        {
            rotatePerfectTip.SetActive(false);
            rotateTip.SetActive(false);
        }
    }

    /// <summary>
    /// Turns on the perfect zone of the current rotation tip; HideRotateTip turns it off again.
    /// </summary>
    public void ShowPerfectTipArea()
    {
        if (!rotatePerfectTip.activeSelf)
        {
            rotatePerfectTip.SetActive(true);
        }
    }
}
