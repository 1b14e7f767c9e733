/*
 * Drives the race HUD. In level mode it shows rank, level progress and flip, kill and coin counts;
 * in endless mode it shows the driven distance against the best distance; in mode 2 it shows a
 * seconds countdown. Awake places the panel, Init subscribes to gameplay events and resets
 * counters and mode parts, Show starts the rank and wheel animations, and Update refreshes
 * progress or distance each frame in the Game state. The flip and kill counters are static, so
 * every instance shares them.
 */
using DG.Tweening;
using Telretor.Application.Managers;
using Telretor.Entities;
using PathologicalGames;
using System;
using UnityEngine;
using UnityEngine.UI;
using Text = Telretor.Entities.Text;

public class Progress : Node
{
    public Node progressBar;
    public Node wheelTran;
    public Text placeText;
    public Text currentLevel;
    public Text flipText;
    public Text killText;
    public Text coinText;

    public Transform coinIcon;

    public GameObject levelGamePart;
    public GameObject DistanceGamePart;
    public GameObject maxDistancePart;
    public GameObject distanceTip;

    public Text maxDistanceText;
    public Text moveDistanceText;

    public GameObject perfectTip;

    public Text distanceDesc, meterText;

    protected int currentPlace;
    protected int previousPlace;


    /// <summary>
    /// Init does not reset this, so it keeps a running total of landed flips, and OnPlayerCrashed
    /// takes back the flips of a jump that ends in a crash.
    /// </summary>
    public static int allFlipCount = 0;
    public static int flipCount = 0;
    public static int killCount = 0;
    public static int reviveCount = 0;
    private Sequence flipSeq;

    public int coinCount;
    public int distance;

    private SpawnPool uiPool;

    /// <summary>
    /// Length of the mode-2 countdown in seconds; gameTime equal to this means the countdown has
    /// not started.
    /// </summary>
    private int allGameTime = 42;
    private int maxDistance;
    private bool isShowMaxTip;

    private SpawnPool psPool;

    private int gameTime;

    public GameObject iconWin;
    public GameObject iconWin2;

    private void Awake()
    {
        RectTransform progressRect = GetComponent<RectTransform>();
        // RectTransform.position is in world space, and iPhone X type devices get the panel 25
        // units lower than other devices.
        if (Util.IsIphoneXDevice())
        {
            progressRect.position = new Vector3(0, -90, 0);
        }
        else
        {
            progressRect.position = new Vector3(0, -65, 0);
        }

        psPool = PoolManager.Pools["PSPool"];
    }
    /// <summary>
    /// Init must run before any flip triggers the coin animation, because uiPool is fetched only
    /// here.
    /// </summary>
    public void Init()
    {
        Telretor.Application.Events.PlayerFlipped += OnPlayerFlipped;
        Telretor.Application.Events.PlayerLanded += OnPlayerLanded;
        Telretor.Application.Events.BotCollidedWithPlayer += OnBotCollidedWithPlayer;
        Telretor.Application.Events.PlayerCrashed += OnPlayerCrashed;
        Telretor.Application.Events.AnimateRevive += OnAnimateRevive;

        placeText.Destroy();
        progressBar.SetProgress(0);

        UpdateLevel();

        flipCount = 0;
        killCount = 0;
        reviveCount = 0;
        coinCount = 0;

        SetCoinCount();

        uiPool = PoolManager.Pools["UIPool"];
        // levelGamePart shows only in level mode and DistanceGamePart in every other mode; mode 2
        // reuses the distance labels for its countdown.
        levelGamePart.SetActive(SingletonBase<PlayerData>.Instance.GameMode == GameMode.LevelMode);
        DistanceGamePart.SetActive(SingletonBase<PlayerData>.Instance.GameMode != GameMode.LevelMode);
        maxDistance = SingletonBase<PlayerData>.Instance.MaxDistance;
        maxDistanceText.SetText(string.Format(SingletonBase<LanguageData>.Instance.GetText("Dis"), maxDistance));
        distance = 0;
        isShowMaxTip = false;
        distanceTip.SetActive(false);
        if (SingletonBase<PlayerData>.Instance.GameMode == GameMode.EndLessMode)
        {
            maxDistancePart.SetActive(true);
            // Hides the best-distance hint after 8 seconds; UpdateDistance shows it again once the
            // run passes 80% of the record.
            Invoke("SetMaxDistanceShow", 8);
            distanceDesc.SetText(SingletonBase<LanguageData>.Instance.GetText("DrivingDistance"));
            meterText .SetText(SingletonBase<LanguageData>.Instance.GetText("Meter"));
        }
        else if(SingletonBase<PlayerData>.Instance.GameMode ==2)
        {
            gameTime = allGameTime;
            distanceDesc.SetText(SingletonBase<LanguageData>.Instance.GetText("CountDown"));
            meterText .SetText(SingletonBase<LanguageData>.Instance.GetText("miao"));
            moveDistanceText .SetText(gameTime.ToString());
        }
    }

    public void Show()
    {
        previousPlace = -1;
        currentPlace = CharactersManager.GetPlayerPosition();
        placeText.SetText(string.Format(SingletonBase<LanguageData>.Instance.GetText("RankIndex"), currentPlace.ToString()));
        ShowPlaceText();

        // Drops the flips of a jump in progress, while allFlipCount is left as it is.
        flipCount = 0;
        killText.SetText("x" + killCount);
        // Guide type A hides the kill and coin counters only during the tutorial; otherwise they
        // stay hidden up to level 4 and appear from level 5.
        if (BuildSetting.Instance.GameGuideType == TestType.A)
        {

            killText.transform.parent.gameObject.SetActive(!LevelsManager.isTutorial);
            coinText.transform.parent.gameObject.SetActive(!LevelsManager.isTutorial);
        }
        else
        {
            killText.transform.parent.gameObject.SetActive(SingletonBase<PlayerData>.Instance.GameLevel > 4);
            coinText.transform.parent.gameObject.SetActive(SingletonBase<PlayerData>.Instance.GameLevel > 4);
        }

        // Loops -1 with Yoyo pulses the wheel between 1 and 1.5 forever; the pulse of an earlier
        // Show is killed first. SetUpdate(true) uses unscaled time, so it keeps pulsing when the
        // time scale changes.
        wheelTran.transform.DOKill();
        wheelTran.transform.localScale = Vector3.one;
        wheelTran.transform.DOScale(1.5f, 0.4f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);

        // Resumes a countdown that has started and not yet run out. A fresh timer (gameTime ==
        // allGameTime) waits for StartGameTime.
        if (SingletonBase<PlayerData>.Instance.GameMode == 2 && gameTime <allGameTime && gameTime > 0)
        {
            CancelInvoke("GameTimeChange");
            InvokeRepeating("GameTimeChange", 0, 1);
        }
    }

    public void StartGameTime()
    {
        // Cancelling first keeps a single repeating tick, since two would count down twice a
        // second. The zero delay ticks at once, so a full timer shows 41 immediately and reaches 0
        // after 41 more seconds, where GameTimeChange stops it.
        CancelInvoke("GameTimeChange");
        InvokeRepeating("GameTimeChange", 0, 1);
    }

    void GameTimeChange()
    {
        gameTime--;
        moveDistanceText.SetText(gameTime.ToString());
        if (gameTime <= 0)
        {
            CancelInvoke("GameTimeChange");
        }
    }

    public int GetGameTime()
    {
        return gameTime;
    }

    void SetMaxDistanceShow()
    {
        maxDistancePart.SetActive(false);
    }

    protected virtual void OnPlayerFlipped()
    {
        // Counts each flip for the current jump and for the running total; the coin burst starts
        // 200 units above the world origin and is skipped in the tutorial.
        flipCount++;
        allFlipCount++;

        if (!LevelsManager.isTutorial)
        {
            PlayGetCoinAnimation(new Vector3(0f, 200f, 0f));
        }
    }

    protected virtual void OnPlayerCrashed()
    {
        // Example: with allFlipCount 7 and 2 flips in the crashed jump, the total drops to 5 and
        // the jump counter restarts at 0.
        allFlipCount -= flipCount;
        flipCount = 0;
    }

    protected virtual void OnAnimateRevive()
    {
        reviveCount++;
    }

    protected virtual void OnPlayerLanded(bool perfect, int count)
    {
        // Any landed flip advances the flip mission; a perfect landing also shows the perfect tip
        // and calls ShowCoinTip with 3 instead of 2.
        if (flipCount > 0)
        {
            if (perfect)
            {
                ShowPerfectTip();
                CameraSpeedUpEffects.Instance.ShowEffect(true);
                PlayerManager.player.ShowCoinTip(3);
            }
            else
            {
                CameraSpeedUpEffects.Instance.ShowEffect(false);
                PlayerManager.player.ShowCoinTip(2);
            }
            GamePanel.Instance.CheckGameMissions(GameMissionsType.File, 1);
        }

        // Two or more flips add the flip-count text and a second ShowCoinTip(2), so a perfect
        // landing after 3 flips calls ShowCoinTip(3) and then ShowCoinTip(2).
        if (flipCount > 1)
        {
            flipText.SetText(SingletonBase<LanguageData>.Instance.GetText("FilpCount") + flipCount.ToString());
            flipText.transform.localPosition = new Vector3(0f, -175f, 0f);
            flipText.gameObject.SetActive(true);

            // Killing the earlier sequence lets a quick new landing restart the rise from -175 to
            // -155 over 1 s, and keeps the old OnComplete from hiding the new text.
            flipSeq.Kill();
            flipSeq = DOTween.Sequence();
            flipSeq.Append(flipText.transform.DOLocalMoveY(-155f, 1f));
            flipSeq.OnComplete(() => { flipText.gameObject.SetActive(false); });

            PlayerManager.player.ShowCoinTip(2);
        }

        flipCount = 0;
    }

    protected virtual void OnBotCollidedWithPlayer(bool crash)
    {

        if (crash)
        {
            killCount++;
            killText.SetText("x" + killCount);
            MissionCheckMgr.Instance.CheckMission(MissionType.Kill, 1);
        }
    }

    protected virtual void ShowPlaceText()
    {
        placeText.Create();
        placeText.SetScale(0f);
        placeText.Sequence(
            placeText.Delay(0.5f),
            placeText.Scale(0.2f, 1.2f).SetEase(Ease.OutQuad),
            placeText.Scale(0.2f, 1f).SetEase(Ease.OutQuad)
        );
    }

    protected virtual void AnimatePlaceChange()
    {
        placeText.StopTweens();
        // The lambda reads currentPlace when the middle step runs, so the text shows the latest
        // rank even if it changed during the first scale step.
        placeText.Sequence(
            placeText.Scale(0.1f, 1.2f).SetEase(Ease.OutQuad),
            placeText.Finish(() => { placeText.SetText(string.Format(SingletonBase<LanguageData>.Instance.GetText("RankIndex"), currentPlace.ToString())); }),
            placeText.Scale(0.1f, 1f).SetEase(Ease.InQuad)
        );
    }

    protected virtual void UpdateLevel()
    {
        currentLevel.SetText(SingletonBase<PlayerData>.Instance.GameLevel.ToString());
    }

    protected virtual void UpdatePlace()
    {
        // Runs every frame in level mode, and the animation plays only when the rank actually
        // changes, for example from 3 to 2.
        previousPlace = currentPlace;
        currentPlace = CharactersManager.GetPlayerPosition();
        if (previousPlace != currentPlace)
        {
            AnimatePlaceChange();
        }
    }

    protected virtual void UpdateProgress()
    {
        // Moves the bar part of the way toward the player's level progress each frame, with factor
        // 0.2, so it glides instead of jumping.
        double current = Telretor.Math.Lerp(progressBar.GetProgress(), LevelsManager.GetPlayerProgress(), 0.2f);
        progressBar.SetProgress(current);

        // The wheel follows the bar: progress 0 puts it at x -155, 0.5 at -5 and 1 at 145.
        wheelTran.SetPositionX(-155d + 300d * current);
    }

    protected virtual void UpdateDistance()
    {
        // Distance is the player's Z position rounded down, so 123.9 gives 123.
        distance = Mathf.FloorToInt(PlayerManager.player.GetPositionZ());
        moveDistanceText.SetText(distance.ToString());
        
        // Nothing changes below 80% of the record. With a record of 500, the hint shows 50 left at
        // 450; above 500 the hint is hidden and the win icons play once. A record of 0 counts as
        // beaten at any distance above 0.
        if (distance > maxDistance * 0.8f)
        {
            if (distance > maxDistance)
            {
                // isShowMaxTip limits the celebration to once per run, and Init clears it.
                if (!isShowMaxTip)
                {
                    isShowMaxTip = true;
                    iconWin.transform.localScale = new Vector3(0f, 0.8f, 1f);
                    iconWin2.transform.localScale = new Vector3(0f, 0f, 1f);
                    distanceTip.SetActive(true);
                    iconWin.SetActive(true);
                    iconWin2.SetActive(true);

                    // iconWin2 fades in from alpha 0 and pops to 1.32 and then to 1 after a 0.6 s
                    // delay. Its tweens use scaled time, while the iconWin sequences use unscaled
                    // time.
                    iconWin2.GetComponent<Image>().DOFade(0, 0.2f)
                     .From()
                     .SetDelay(0.6f);

                    Sequence tweenSeqence2 = DOTween.Sequence();

                    tweenSeqence2.Append(iconWin2.transform.DOScale(new Vector3(1.32f, 1.32f, 1f), 0.23f).SetEase(Ease.OutSine))
                            .Append(iconWin2.transform.DOScale(new Vector3(1f, 1f, 1f), 0.12f).SetEase(Ease.InSine))
                            .SetDelay(0.6f);

                    Sequence tweenSeqence = DOTween.Sequence();
                    tweenSeqence.SetUpdate(true);
                    // iconWin starts with zero width, grows to 1.35 x 1.3, dips to 0.85 x 0.9 and
                    // settles at 1 in about 0.61 s; both icons hide 2 s after that.
                    tweenSeqence.Append(iconWin.transform.DOScale(new Vector3(1.35f, 1.3f, 1f), 0.36f).SetEase(Ease.InOutCirc))
                            .Append(iconWin.transform.DOScale(new Vector3(0.85f, 0.9f, 1f), 0.15f).SetEase(Ease.InOutCirc))
                            .Append(iconWin.transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f).SetEase(Ease.OutSine))
                            .OnComplete(() =>
                            {
                                Sequence delaySeqence = DOTween.Sequence();
                                delaySeqence.SetUpdate(true);
                                delaySeqence.AppendInterval(2f);
                                delaySeqence.OnComplete(() =>
                                {
                                    iconWin.SetActive(false);
                                    iconWin2.SetActive(false);
                                });
                            });

                }
                maxDistancePart.SetActive(false);
            }
            else
            {
                maxDistanceText.SetText(string.Format(SingletonBase<LanguageData>.Instance.GetText("Dis"), maxDistance - distance));
                maxDistancePart.SetActive(true);
            }
        }
    }

    protected virtual void Update()
    {
        // Outside the Game state the HUD stays frozen. Mode 2 needs neither branch, because its
        // countdown ticks through InvokeRepeating.
        if (StatesManager.currentState == StatesManager.State.Game)
        {
            if (SingletonBase<PlayerData>.Instance.GameMode == GameMode.LevelMode)
            {
                UpdateProgress();
                UpdatePlace();
            }
            else if (SingletonBase<PlayerData>.Instance.GameMode == GameMode.EndLessMode)
            {
                UpdateDistance();
            }
        }
    }

    public void SetCoinCount()
    {
        coinText.SetText("x" + coinCount);
    }

    public int GetFileCount()
    {
        return flipCount;
    }

    public void PlayGetCoinAnimation(Vector3 pos)
    {

        // Spawns 8 coins scattered up to 50 units around pos in X and Y. Each grows from 0 over
        // 0.2 to 0.5 s and then flies to the coin icon in 0.4 s, so the coins arrive between 0.6
        // and 0.9 s.
        int eachCount = 8;
        float scatterRange = 50f;
        for (int i = 0; i < eachCount; i++)
        {
            Transform coinTran = uiPool.Spawn("CoinIcon");
            coinTran.SetParent(transform);
            Vector3 finalPos = pos + new Vector3(UnityEngine.Random.Range(-scatterRange, scatterRange),
                UnityEngine.Random.Range(-scatterRange, scatterRange), 0);

            coinTran.position = finalPos;
            coinTran.localScale = Vector3.zero;

            Sequence tweenSeq = DOTween.Sequence();
            tweenSeq.Append(coinTran.DOScale(1f, UnityEngine.Random.Range(0.2f, 0.5f)));
            tweenSeq.Append(coinTran.DOMove(coinIcon.position, 0.4f));
            // coinTran is declared inside the loop, so each completion returns its own coin to the
            // pool and puts it back under the pool's transform.
            tweenSeq.OnComplete(() =>
            {
                uiPool.Despawn(coinTran);
                coinTran.SetParent(uiPool.transform);
            });
        }


        // Plays the gold particle on the icon at 0.5 s, just before the first coin can arrive.
        Sequence tweenSeqence = DOTween.Sequence();
        tweenSeqence.AppendInterval(0.5f);
        tweenSeqence.AppendCallback(() =>
        {
            SceneParticleController.Instance.PlayParticle("UI_Gold", coinIcon.position, 2f, coinIcon);
        });
    }

    public void ShowPerfectTip()
    {
        // Each call spawns its own particle under perfectTip and despawns that same instance when
        // the tip hides.
        Transform ps = psPool.Spawn("UI_PerfectTip");
        ps.parent = perfectTip.transform;
        ps.localPosition = Vector3.zero;
        perfectTip.SetActive(true);

        perfectTip.transform.localScale = Vector3.zero;
        perfectTip.SetActive(true);

        // Uses unscaled time: the tip grows from 0 to full size in 0.3 s, holds for 1 s and then
        // hides, so it lasts 1.3 s even when the time scale changes.
        Sequence tweenSeqence = DOTween.Sequence();
        tweenSeqence.SetUpdate(true);
        tweenSeqence.Append(perfectTip.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f));
        tweenSeqence.AppendInterval(1f);
        tweenSeqence.OnComplete(() =>
        {
            perfectTip.SetActive(false);
            psPool.Despawn(ps);
        });

    }
}
