/*
 * Runs the in-game tutorial as a static step machine. Pointer, fall, landing and crash events show
 * or close guide panels, start or stop the player's flip tween, and ramp Time.timeScale to freeze
 * or resume play. BuildSetting.GameGuideType picks the flow: type A keys on LevelsManager's
 * tutorial and perfect-guide flags and keeps both tutorialStep and perfectGuideStep. The other
 * flow compares PlayerData.GameLevel with GuideMainLine values and uses tutorialStep alone.
 * Initialize attaches the handlers, a finish request detaches them, and ShowLastGuide is called
 * from outside with the current angle.
 */
using DG.Tweening;
using Telretor.Application.Entities;
using UnityEngine;

namespace Telretor.Application.Managers
{

    public static class TutorialManager
    {
        /// <summary>
        /// Shared by both flows. In type A it goes 0 to 1 on the first fall, 2 to 3 in
        /// ShowLastGuide, and to 4 on landing. In the other flow it goes 0 to 1 when the first
        /// panel closes, 1 to 2 once player.guideStep is 2, 2 to 3 0.2 s after a fall, 3 to 4 in
        /// ShowLastGuide, and to 6 on landing or crash. OnReset sets it back to 0.
        /// </summary>
        public static int tutorialStep = 0;
        /// <summary>
        /// Type A perfect-guide counter: 0 to 1 on the first fall, 2 to 3 in ShowLastGuide, and 3
        /// to 4 on landing.
        /// </summary>
        public static int perfectGuideStep = 0;
        private static bool isHintShowed;
        /// <summary>
        /// True between PointerDown and PointerUp. A fall uses it to decide whether to open its
        /// panel, and ShowLastGuide uses it to decide whether to add the hold hint at once.
        /// </summary>
        private static bool isDown;
        /// <summary>
        /// Id shared by every time-scale tween, so StartTimeScale can kill the one in flight.
        /// </summary>
        private static string timeScaleTweenName = "TimeScaleTween";
        private static float flipAngle => PlayerManager.player.GetFlipAngle();
        /// <summary>
        /// Read live from the player on each use. Type A pointer hints act only while this is
        /// false, with the player in the air.
        /// </summary>
        private static bool isPlayerGrounded => PlayerManager.player.IsGrounded();
        private static bool isPointerPressed => ControlManager.action;
        /// <summary>
        /// The last value the tween wrote to Time.timeScale. OnApplicationResumed writes it back,
        /// so after a resume a frozen hint stays at 0 and normal play stays at 1.
        /// </summary>
        private static float currentTimeScale = 1f;

        /// <summary>
        /// Subscribes only on a tutorial or perfect-guide level, so on other levels none of the
        /// handlers below run, including the non-A flow. A second call on such a level attaches
        /// every handler twice.
        /// </summary>
        public static void Initialize()
        {
            if (LevelsManager.isTutorial || LevelsManager.isPerfectGuide)
            {
                Subscribe();
            }

        }
        private static void Subscribe()
        {
            Events.TutorialFinishRequest += OnTutorialFinishRequest;
            Events.PointerDown += OnPointerDown;
            Events.PointerUp += OnPointerUp;
            
            Events.PlayerFallStarted += OnPlayerFallStarted;
            Events.PlayerLanded += OnPlayerLanded;

            Events.Update += OnUpdate;
            Events.Reset += OnReset;

            // This event comes from the outer Telretor namespace, not from the application-level
            // Events class.
            Telretor.Events.ApplicationResumed += OnApplicationResumed;
            Events.PlayerCrashed += OnPlayerCrash;
        }

        /// <summary>
        /// Must list exactly the events Subscribe adds; a missing line leaves that handler attached
        /// after the tutorial finishes.
        /// </summary>
        private static void Unsubscribe()
        {
            Events.TutorialFinishRequest -= OnTutorialFinishRequest;
            Events.PointerDown -= OnPointerDown;
            Events.PointerUp -= OnPointerUp;
            
            Events.PlayerFallStarted -= OnPlayerFallStarted;
            Events.PlayerLanded -= OnPlayerLanded;

            Events.Update -= OnUpdate;
            Events.Reset -= OnReset;

            Telretor.Events.ApplicationResumed -= OnApplicationResumed;
            Events.PlayerCrashed -= OnPlayerCrash;
        }

        private static void OnApplicationResumed()
        {
            Time.timeScale = currentTimeScale;
        }

        /// <summary>
        /// Resets only the two counters; isDown and the time scale keep their values.
        /// </summary>
        private static void OnReset()
        {
            tutorialStep = 0;
            perfectGuideStep = 0;
        }
        /// <summary>
        /// Press handler. In type A it only shows or hides hints for the current step. In the other
        /// flow it also advances tutorialStep and toggles the flip tween with near-instant 0.01 s
        /// ramps.
        /// </summary>
        private static void OnPointerDown()
        {
            isDown = true;
            if (BuildSetting.Instance.GameGuideType == TestType.A)
            {
                if (LevelsManager.isTutorial)
                {
                    switch (tutorialStep)
                    {
                        case 0:
                            // Hides the drag hint that the last release at step 0 showed, and
                            // ramps play back to 1 over 0.5 s.
                            StopDragHint();
                            break; 
                        case 1:
                            // Steps 1 to 3 act only while the player is in the air; a press on the
                            // ground is ignored.
                            if (!isPlayerGrounded)
                            {
                                StartReleaseHint(0);
                            }
                            break;
                        case 2:
                            if (!isPlayerGrounded)
                            {
                                StartFlipHint(0);
                            }
                            break;
                        case 3:
                            if (!isPlayerGrounded)
                            {

                                StartUpHint();
                            }
                            break;
                    }
                }
                if (LevelsManager.isPerfectGuide)
                {
                    switch (perfectGuideStep)
                    {
                        case 2:
                            if (!isPlayerGrounded)
                            {
                                StartFlipHint(0);
                            }
                            break;
                        case 3:
                            if (!isPlayerGrounded)
                            {
                                StartPerfectUpHint();
                            }
                            break;
                    }
                }
            }
            else
            {
                //是新手
                switch (SingletonBase<PlayerData>.Instance.GameLevel)
                {
                    // On these levels any press goes to the panel's background click, whatever the
                    // step.
                    case (int)GuideMainLine.DragTut:
                    case (int)GuideMainLine.FlipTut:
                    case (int)GuideMainLine.PerfectTut:
                        GamePlayGuidePanel.Instance.BGOnclick();
                        break;

                    case (int)GuideMainLine.FilpGuide:
                        switch (tutorialStep)
                        {
                            case 0:
                                // A press made before the panel can close is dropped, and the step
                                // stays 0.
                                if (GamePlayGuidePanel.Instance.canClose)
                                {
                                    GamePlayGuidePanel.Instance.BGOnclick();
                                    tutorialStep = 1;
                                }
                                break;

                            case 1:
                                // Waits for the player's own guide step; earlier presses leave
                                // tutorialStep at 1.
                                if (PlayerManager.player.guideStep == 2)
                                {
                                    GamePlayGuidePanel.Instance.CloseBGuide(1);// 手机端点击关闭引导
                                    tutorialStep = 2;
                                    // Puts the player back to the regular speed from settings and
                                    // unfreezes play within 0.01 s.
                                    PlayerManager.player.currentRegularSpeed = SettingsManager.application.playerRegularSpeed;
                                    StartTimeScale(0.01f, 1);
                                }
                                break;
                            // Step 3 pairs with the release case: while the pointer is held, play
                            // and the flip tween run; releasing shows BGuide(1) and freezes. Step
                            // 5 below works the other way round.
                            case 3:
                                GamePlayGuidePanel.Instance.CloseBGuide(1);
                                PlayerManager.player.StartFlipInterpotalionTween();
                                StartTimeScale(0.01f, 1);
                                break;

                            case 5:
                                GamePlayGuidePanel.Instance.ShowBGuide(2);
                                GameUIManager.Instance.ShowGuidePanel();
                                PlayerManager.player.StopFlipInterpotalionTween();
                                StartTimeScale(0.01f, 0);
                                break;
                        }
                        break;
                    // Same steps as FilpGuide; only the panel indices differ, with 4 on a press at
                    // step 5 and 3 on a release at step 3.
                    case (int)GuideMainLine.PerfectGuide:
                        switch (tutorialStep)
                        {
                            case 0:
                                if (GamePlayGuidePanel.Instance.canClose)
                                {
                                    GamePlayGuidePanel.Instance.BGOnclick();
                                    tutorialStep = 1;
                                }
                                break;

                            case 1:
                                if (PlayerManager.player.guideStep == 2)
                                {
                                    GamePlayGuidePanel.Instance.CloseBGuide(1);// 手机端点击关闭引导
                                    tutorialStep = 2;
                                    PlayerManager.player.currentRegularSpeed = SettingsManager.application.playerRegularSpeed;
                                    StartTimeScale(0.01f, 1);
                                }
                                break;
                            case 3:
                                GamePlayGuidePanel.Instance.CloseBGuide(1);
                                PlayerManager.player.StartFlipInterpotalionTween();
                                StartTimeScale(0.01f, 1);
                                break;

                            case 5:
                                GamePlayGuidePanel.Instance.ShowBGuide(4);
                                GameUIManager.Instance.ShowGuidePanel();
                                PlayerManager.player.StopFlipInterpotalionTween();
                                StartTimeScale(0.01f, 0);
                                break;
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Release handler, the mirror of OnPointerDown; it changes no step in either flow.
        /// </summary>
        private static void OnPointerUp()
        {
            isDown = false;
            if (BuildSetting.Instance.GameGuideType == TestType.A)
            {
                if (LevelsManager.isTutorial)
                {
                    switch (tutorialStep)
                    {
                        case 0:
                            // Releasing at step 0 slows play to 0 over 0.3 s and shows the drag
                            // panel again.
                            StartDragHint();
                            break;
                        case 1:
                            if (!isPlayerGrounded)
                            {
                                StopReleaseHint();
                            }
                            break;
                        case 2:
                            // The flip freeze fires only in the Normal state, so a release in any
                            // other state leaves play running.
                            if (!isPlayerGrounded && PlayerManager.player.GetState() == Character.State.Normal)
                            {
                                StopFlipHint();
                            }
                            break;
                        case 3:
                            if (!isPlayerGrounded)
                            {
                                StopUpHint();
                            }
                            break;
                    }
                }
                if (LevelsManager.isPerfectGuide)
                {
                    switch (perfectGuideStep)
                    {
                        case 2:
                            if (!isPlayerGrounded && PlayerManager.player.GetState() == Character.State.Normal)
                            {
                                StopPerfectFlipHint();
                            }
                            break;
                        case 3:
                            if (!isPlayerGrounded)
                            {
                                StopUpHint();
                            }
                            break;
                    }
                }
            }
            else
            {
                //是新手
                if (SingletonBase<PlayerData>.Instance.GameLevel == (int)GuideMainLine.FilpGuide)
                {
                    switch (tutorialStep)
                    {
                        case 3:
                            GamePlayGuidePanel.Instance.ShowBGuide(1);
                            GameUIManager.Instance.ShowGuidePanel();
                            PlayerManager.player.StopFlipInterpotalionTween();
                            StartTimeScale(0.01f, 0);
                            break;
                        case 5:
                            GamePlayGuidePanel.Instance.CloseBGuide(1);
                            PlayerManager.player.StartFlipInterpotalionTween();
                            StartTimeScale(0.01f, 1);
                            break;
                    }
                }
                else if (SingletonBase<PlayerData>.Instance.GameLevel == (int)GuideMainLine.PerfectGuide)
                {
                    switch (tutorialStep)
                    {
                        case 3:
                            GamePlayGuidePanel.Instance.ShowBGuide(3);
                            GameUIManager.Instance.ShowGuidePanel();
                            PlayerManager.player.StopFlipInterpotalionTween();
                            StartTimeScale(0.01f, 0);
                            break;
                        case 5:
                            GamePlayGuidePanel.Instance.CloseBGuide(1);
                            PlayerManager.player.StartFlipInterpotalionTween();
                            StartTimeScale(0.01f, 1);
                            break;
                    }
                }
            }

        }
        /// <summary>
        /// In type A, the first fall during the Game state opens a panel and freezes play over 0.5
        /// s, slower than the 0.01 s ramps. It then moves the counter to 1, so later falls do
        /// nothing here.
        /// </summary>
        private static void OnPlayerFallStarted()
        {
            if (BuildSetting.Instance.GameGuideType == TestType.A)
            {
                if (LevelsManager.isTutorial)
                {
                    if (StatesManager.currentState == StatesManager.State.Game && tutorialStep == 0)
                    {
                        GamePlayGuidePanel.Instance.ShowGuide(2);
                        GameUIManager.Instance.ShowGuidePanel();
                        PlayerManager.player.StopFlipInterpotalionTween();
                        StartTimeScale(0.5f, 0);
                        tutorialStep = 1;
                    }
                }
                if (LevelsManager.isPerfectGuide)
                {
                    if (StatesManager.currentState == StatesManager.State.Game && perfectGuideStep == 0)
                    {
                        GamePlayGuidePanel.Instance.ShowPerfectGuide(1);
                        GameUIManager.Instance.ShowGuidePanel();
                        PlayerManager.player.StopFlipInterpotalionTween();
                        StartTimeScale(0.5f, 0);
                        perfectGuideStep = 1;
                    }
                }

            }
            else
            {
                //是新手
                if (tutorialStep == 2)
                {

                    // If the pointer is already held, no panel opens and play keeps its speed; the
                    // step still moves to 3 below.
                    if (!isDown)
                    {
                        switch (SingletonBase<PlayerData>.Instance.GameLevel)
                        {
                            case (int)GuideMainLine.FilpGuide:
                                GamePlayGuidePanel.Instance.ShowBGuide(1);
                                break;
                            case (int)GuideMainLine.PerfectGuide:
                                GamePlayGuidePanel.Instance.ShowBGuide(3);
                                break;
                        }

                        GameUIManager.Instance.ShowGuidePanel();
                        PlayerManager.player.StopFlipInterpotalionTween();
                        StartTimeScale(0.5f, 0);
                    }

                    // Step 3 is set 0.2 s later, not at once, so a pointer event in the same
                    // moment still sees step 2. The interval runs on unscaled time, as the time
                    // scale falls to 0 just above.
                    var seq = DOTween.Sequence();
                    seq.SetUpdate(true);
                    seq.AppendInterval(0.2f);
                    seq.OnComplete(() =>
                    {
                        tutorialStep = 3;
                    });


                }

            }


        }
        /// <summary>
        /// Type A ramps back to 1 over 0.5 s and closes the panel on every landing. The tutorial
        /// counter becomes 4 whatever its step, while the perfect-guide counter moves only from 3.
        /// </summary>
        private static void OnPlayerLanded(bool perfect, int flips)
        {
            if (BuildSetting.Instance.GameGuideType == TestType.A)
            {
                StartTimeScale(0.5f, 1f);
                if (LevelsManager.isTutorial)
                {
                    tutorialStep = 4;
                }
                if (LevelsManager.isPerfectGuide && perfectGuideStep == 3)
                {
                    perfectGuideStep = 4;
                    // Set in PlayerData only on the 3-to-4 move of the perfect-guide counter.
                    SingletonBase<PlayerData>.Instance.IsPerfectRotateGuide = true;
                }
                GamePlayGuidePanel.Instance.CloseGuide();
            }
            else
            {
                //是新手
                if (SingletonBase<PlayerData>.Instance.GameLevel == (int)GuideMainLine.FilpGuide
                    || SingletonBase<PlayerData>.Instance.GameLevel == (int)GuideMainLine.PerfectGuide)
                {
                    GamePlayGuidePanel.Instance.CloseBGuide(1);
                    StartTimeScale(0.01f, 1f);
                    tutorialStep = 6;
                }

            }
        }

        /// <summary>
        /// Ends the flow like a landing but does not check GameGuideType, so a crash on these
        /// GameLevel values takes this path in type A too.
        /// </summary>
        private static void OnPlayerCrash()
        {
            if (SingletonBase<PlayerData>.Instance.GameLevel == (int)GuideMainLine.FilpGuide
                     || SingletonBase<PlayerData>.Instance.GameLevel == (int)GuideMainLine.PerfectGuide)
            {
                GamePlayGuidePanel.Instance.CloseBGuide(1);
                StartTimeScale(0.01f, 1f);
                tutorialStep = 6;
            }
        }

        public static void FilpTip()
        {
        }

        private static void OnTutorialFinishRequest()
        {
            Unsubscribe();
        }

        /// <summary>
        /// Raises the show request, slows play to 0 over 0.3 s and opens guide panel 1.
        /// </summary>
        private static void StartDragHint()
        {
            isHintShowed = true;
            Events.OnTutorialDragHintShowRequest();
            StartTimeScale(0.3f, 0);
            GamePlayGuidePanel.Instance.ShowGuide(1);
            GameUIManager.Instance.ShowGuidePanel();
        }
        private static void StopDragHint()
        {
            isHintShowed = false;
            Events.OnTutorialDragHintHideRequest();
            StartTimeScale(0.5f, 1f);
            GamePlayGuidePanel.Instance.CloseGuide();
        }


        private static void StartReleaseHint(float duration = 0.5f)
        {
        }

        private static void StopReleaseHint()
        {
        }

        /// <summary>
        /// Undoes a freeze: closes the panel, returns to 1 within 0.01 s and restarts the flip
        /// tween.
        /// </summary>
        private static void StartFlipHint(float duration = 0.3f)
        {

            GamePlayGuidePanel.Instance.CloseGuide();
            StartTimeScale(0.01f, 1);
            PlayerManager.player.StartFlipInterpotalionTween();
        }
        /// <summary>
        /// Freezes mid-flip behind panel 3; the next airborne press at step 2 runs StartFlipHint to
        /// resume.
        /// </summary>
        private static void StopFlipHint()
        {
            GamePlayGuidePanel.Instance.ShowGuide(3);
            GameUIManager.Instance.ShowGuidePanel();
            PlayerManager.player.StopFlipInterpotalionTween();
            StartTimeScale(0.01f, 0);

        }
        /// <summary>
        /// Perfect-guide form of StopFlipHint, using perfect panel 2.
        /// </summary>
        private static void StopPerfectFlipHint()
        {
            GamePlayGuidePanel.Instance.ShowPerfectGuide(2);
            GameUIManager.Instance.ShowGuidePanel();
            PlayerManager.player.StopFlipInterpotalionTween();
            StartTimeScale(0.01f, 0);
        }

        /// <summary>
        /// Freezes behind panel 4 and stops the flip tween; StopUpHint, on the next airborne
        /// release, resumes.
        /// </summary>
        private static void StartUpHint()
        {
            GamePlayGuidePanel.Instance.ShowGuide(4);
            GameUIManager.Instance.ShowGuidePanel();
            PlayerManager.player.StopFlipInterpotalionTween();
            StartTimeScale(0.01f, 0);
        }

        /// <summary>
        /// Perfect-guide form of StartUpHint, using perfect panel 3.
        /// </summary>
        private static void StartPerfectUpHint()
        {
            GamePlayGuidePanel.Instance.ShowPerfectGuide(3);
            GameUIManager.Instance.ShowGuidePanel();
            PlayerManager.player.StopFlipInterpotalionTween();
            StartTimeScale(0.01f, 0);
        }
        private static void StopUpHint()
        {
            GamePlayGuidePanel.Instance.CloseGuide();
            StartTimeScale(0.01f, 1);
            PlayerManager.player.StartFlipInterpotalionTween();
        }


        /// <summary>
        /// Tweens Time.timeScale from its current value to endScale over the given duration.
        /// SetUpdate(true) runs the tween on unscaled time, so it still finishes when the target is
        /// 0. Killing the previous tween first keeps two ramps from fighting.
        /// </summary>
        public static void StartTimeScale(float duration, float endScale)
        {
            // The false argument stops the old tween at its current value instead of jumping to
            // its end, and the new ramp starts from that value. For example, a 0.5 s ramp from 1
            // to 0 cut off at 0.6 and followed by StartTimeScale(0.01, 1) goes from 0.6 back to 1.
            DOTween.Kill(timeScaleTweenName, false);
            DOTween.To(
                v =>
                {
                    currentTimeScale = v;
                    Time.timeScale = currentTimeScale;
                },
                Time.timeScale,
                endScale,
                duration
            ).SetUpdate(true).SetId(timeScaleTweenName);
        }

        /// <summary>
        /// Called with an angle. Only values strictly between 5 and the limit trigger the final
        /// hint: 30 for the tutorial, 9 for the perfect guide, and 30 or 10 in the B flow. Each
        /// window fires once because it advances the step.
        /// </summary>
        public static void ShowLastGuide(float angle)
        {
            if (BuildSetting.Instance.GameGuideType == TestType.A)
            {
                // The step moves to 3 first, so a later angle in the window does nothing. With the
                // pointer held, StartFlipHint starts a ramp to 1 and StartUpHint kills it at once
                // with a ramp to 0, so play stays frozen behind panel 4.
                if (LevelsManager.isTutorial && tutorialStep == 2 && angle > 5f && angle < 30f)
                {
                    tutorialStep = 3;
                    StartFlipHint();
                    if (isDown)
                    {
                        StartUpHint();
                    }
                }

                // A narrower window: an angle of 7 passes, but 9 or 10 does not.
                if (LevelsManager.isPerfectGuide && perfectGuideStep == 2 && angle > 5f && angle < 9f)
                {
                    perfectGuideStep = 3;
                    StartFlipHint();
                    if (isDown)
                    {
                        StartPerfectUpHint();
                    }
                }
            }
            else
            {
                //是新手
                if ((SingletonBase<PlayerData>.Instance.GameLevel == (int)GuideMainLine.FilpGuide
                     || SingletonBase<PlayerData>.Instance.GameLevel == (int)GuideMainLine.PerfectGuide)
                    && tutorialStep == 3)
                {
                    // For example, an angle of 12 passes on FilpGuide (5 < 12 < 30) but not on
                    // PerfectGuide, where the limit is 10.
                    int maxAngle = SingletonBase<PlayerData>.Instance.GameLevel == (int)GuideMainLine.FilpGuide ? 30 : 10;
                    if (angle > 5f && angle < maxAngle)
                    {
                        tutorialStep = 4;
                        GamePlayGuidePanel.Instance.CloseBGuide(1);
                        StartTimeScale(0.01f, 1);
                        PlayerManager.player.StartFlipInterpotalionTween();

                        // A held pointer turns the resume into a freeze behind BGuide 5 or 6,
                        // because the later StartTimeScale kills the ramp to 1.
                        if (isDown)
                        {
                            switch (SingletonBase<PlayerData>.Instance.GameLevel)
                            {
                                case (int)GuideMainLine.FilpGuide:
                                    GamePlayGuidePanel.Instance.ShowBGuide(5);
                                    break;
                                case (int)GuideMainLine.PerfectGuide:
                                    GamePlayGuidePanel.Instance.ShowBGuide(6);
                                    break;
                            }
                            GameUIManager.Instance.ShowGuidePanel();
                            PlayerManager.player.StopFlipInterpotalionTween();
                            StartTimeScale(0.01f, 0);
                        }
                    }
                }
            }
        }

        private static void OnUpdate()
        {
        }

        /// <summary>
        /// Public resume: returns to full speed over 0.5 s with the flip tween running, and changes
        /// no step.
        /// </summary>
        public static void ResumeGame()
        {
            StartTimeScale(0.5f, 1);
            PlayerManager.player.StartFlipInterpotalionTween();
        }
    }
}
