/*
 * Shows the step-by-step tutorial overlays: the main play guide, the perfect-rotation guide and
 * two B variants, each switching step panels on and off and looping finger or pulse animations.
 * Every tween in this file uses unscaled update, so it plays at normal speed whatever
 * Time.timeScale is. guideStep and perfectGuideStep record which panel CloseGuide must hide, and
 * fingerSq is reused by both main guides. showPanel and testBGuideSequence remember what
 * CloseBGuide undoes, and canClose holds BGOnclick back until the tip appears. The button handlers
 * advance the steps and write TutorialManager's step counters.
 */
using System;
using Telretor.Application.Managers;
using TMPro;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class GamePlayGuidePanel : BasePanel
{
    public static GamePlayGuidePanel Instance;
    public GameObject stepOne;
    public GameObject stepTwo;
    public GameObject stepThree;
    public GameObject stepFour;
    public GameObject stepFive;
    public GameObject finger;
    public GameObject finger2;
    public GameObject finger3;
    public GameObject sureBtn;
    public GameObject sureBtn2;
    public GameObject circle;
    public GameObject circle2;

    public GameObject testBGuide;
    public GameObject testBGuideFinger;
    public GameObject testBGuideLine;
    public GameObject testBGuidePoint;
    public GameObject testBGuideTip;

    public GameObject testBGuide2;
    public GameObject testBGuide3;
    public GameObject testBGuide4;
    public GameObject testBGuide5;
    public GameObject testBGuide6;
    public GameObject testBGuide7;

    public TextMeshProUGUI testBGuideText;

    /// <summary>
    /// Last step passed to ShowGuide; during the tutorial CloseGuide uses it to pick the panel and
    /// tween to tear down.
    /// </summary>
    private int guideStep;
    /// <summary>
    /// Last step passed to ShowPerfectGuide; CloseGuide reads it during the perfect guide.
    /// </summary>
    private int perfectGuideStep;
    public int testBGuideStep;
    private Tweener fingerTwn;
    /// <summary>
    /// Shared by step 2 of ShowGuide and step 1 of ShowPerfectGuide; each call overwrites it, so a
    /// later Kill stops only the newest loop.
    /// </summary>
    private Sequence fingerSq;
    private Tweener tipTwn;
    /// <summary>
    /// False from the moment a test-B page opens until its tip appears; BGOnclick does nothing
    /// while it is false.
    /// </summary>
    public bool canClose;
    /// <summary>
    /// Looping animation of the current ShowBGuide or ShowTestBGuide page; CloseBGuide and
    /// BGOnclick kill it.
    /// </summary>
    private Sequence testBGuideSequence;
    /// <summary>
    /// Page last opened by ShowBGuide; CloseBGuide hides only this one.
    /// </summary>
    private GameObject showPanel;

    public override void Init()
    {
        Instance = this;
        base.Init();
    }

    /// <summary>
    /// Opens the main play guide at the given step; once FinishGuide has set the player flag it
    /// returns at once, without stopping the driving sound.
    /// </summary>
    public void ShowGuide(int step)
    {
        if (SingletonBase<PlayerData>.Instance.IsFinishShowPlayGameGuide)
            return;

        guideStep = step;

        switch (guideStep)
        {
            // The finger swipes between x -228 and 300 every second, forever, until step 2 or
            // CloseGuide kills it.
            case 1:
                stepOne.SetActive(true);

                finger.transform.localPosition = new Vector3(-228, -13, 0f);
                fingerTwn = finger.transform.DOLocalMoveX(300f, 1f).SetLoops(-1, LoopType.Yoyo);
                fingerTwn.SetUpdate(true);

                break;
            case 2:
                // The swipe is stopped before the tap loop below begins.
                if (stepOne.activeSelf)
                {
                    fingerTwn.Kill();
                    stepOne.SetActive(false);
                }

                stepTwo.SetActive(true);

                // The confirm button stays hidden for one unscaled second before it can be
                // pressed.
                sureBtn.SetActive(false);

                Sequence sureTs = DOTween.Sequence();
                sureTs.AppendInterval(1);
                sureTs.OnComplete(() => { sureBtn.SetActive(true); });
                sureTs.SetUpdate(true);

                #region 跳转

                // A 2 s tap loop: over 1 s the finger scales to 1 while moving to world y -40, the
                // circle is hidden at 0 s and shown at 1 s, then there is a 1 s pause; each
                // restart returns the finger to its start values.
                fingerSq = DOTween.Sequence();
                fingerSq.Append(finger2.transform.DOScale(1f, 1));
                fingerSq.Join(finger2.transform.DOMoveY(-40, 1f));
                fingerSq.InsertCallback(0, () => { circle.SetActive(false); });
                fingerSq.InsertCallback(1f, () => { circle.SetActive(true); });
                fingerSq.AppendInterval(1);
                fingerSq.SetLoops(-1);
                fingerSq.SetUpdate(true);

                #endregion

                break;
            case 3:
                if (stepTwo.activeSelf)
                {
                    fingerSq.Kill();
                    stepTwo.SetActive(false);
                }

                stepThree.SetActive(true);

                break;
            case 4:
                // Step 4 adds its panel without hiding step 3.
                stepFour.SetActive(true);

                break;
        }

        // Any call that gets past the finished-guide check stops the driving sound if it is
        // playing, whatever the step.
        if (AudioManager.Instance.IsPlayingSound(SoundManager.drivingSound))
        {
            AudioManager.Instance.StopSound(SoundManager.drivingSound);
        }
    }

    /// <summary>
    /// Mirrors ShowGuide with stepFive, finger3, circle2 and sureBtn2, and reuses stepThree and
    /// stepFour for its later steps; it is skipped once IsPerfectRotateGuide is set.
    /// </summary>
    public void ShowPerfectGuide(int step)
    {
        if (SingletonBase<PlayerData>.Instance.IsPerfectRotateGuide)
            return;
        perfectGuideStep = step;
        switch (step)
        {
            case 1:
                stepFive.SetActive(true);

                sureBtn2.SetActive(false);

                Sequence sureTS = DOTween.Sequence();
                sureTS.AppendInterval(1);
                sureTS.OnComplete(() => { sureBtn2.SetActive(true); });
                sureTS.SetUpdate(true);

                #region 跳转

                // The same 2 s tap loop on finger3 and circle2; it replaces whatever fingerSq
                // held.
                fingerSq = DOTween.Sequence();
                fingerSq.Append(finger3.transform.DOScale(1f, 1));
                fingerSq.Join(finger3.transform.DOMoveY(-40, 1f));
                fingerSq.InsertCallback(0, () => { circle2.SetActive(false); });
                fingerSq.InsertCallback(1f, () => { circle2.SetActive(true); });
                fingerSq.AppendInterval(1);
                fingerSq.SetLoops(-1);
                fingerSq.SetUpdate(true);

                #endregion

                break;
            case 2:
                if (stepFive.activeSelf)
                {
                    fingerSq.Kill();
                    stepFive.SetActive(false);
                }

                stepThree.SetActive(true);

                break;
            case 3:
                stepFour.SetActive(true);

                break;
        }
    }

    /// <summary>
    /// Hides the guide panel, then tears down the recorded step of each guide that is running; if
    /// the tutorial and perfect guide flags are both set, both switches run.
    /// </summary>
    public void CloseGuide()
    {
        GameUIManager.Instance.HideGuidePanel();
        if (LevelsManager.isTutorial)
        {
            switch (guideStep)
            {
                case 1:
                    fingerTwn.Kill();
                    stepOne.SetActive(false);
                    break;
                case 2:
                    fingerSq.Kill();
                    stepTwo.SetActive(false);
                    break;
                case 3:
                    stepThree.SetActive(false);
                    break;
                case 4:
                    stepFour.SetActive(false);
                    break;
            }
        }
        if (LevelsManager.isPerfectGuide)
        {
            switch (perfectGuideStep)
            {
                case 1:
                    fingerSq.Kill();
                    stepFive.SetActive(false);
                    break;
                case 2:
                    stepThree.SetActive(false);
                    break;
                case 3:
                    stepFour.SetActive(false);
                    break;
            }
        }
    }

    /// <summary>
    /// Opens B-guide pages 1 to 8 and records each in showPanel for CloseBGuide; any other step
    /// value changes nothing.
    /// </summary>
    public void ShowBGuide(int step)
    {
        switch (step)
        {
            case 1:
                showPanel = stepTwo;
                showPanel.SetActive(true);
                sureBtn.SetActive(false);

                // Removing the page's GraphicRaycaster stops the event system from raycasting
                // against its canvas, so its buttons no longer take clicks; Destroy takes effect
                // at the end of the frame.
                if (stepTwo.transform.GetComponent<GraphicRaycaster>() != null)
                {
                    Destroy(stepTwo.transform.GetComponent<GraphicRaycaster>());
                }

                // The same 2 s tap loop as main guide step 2, kept in testBGuideSequence instead
                // of fingerSq.
                testBGuideSequence = DOTween.Sequence();
                testBGuideSequence.Append(finger2.transform.DOScale(1f, 1));
                testBGuideSequence.Join(finger2.transform.DOMoveY(-40, 1f));
                testBGuideSequence.InsertCallback(0, () => { circle.SetActive(false); });
                testBGuideSequence.InsertCallback(1f, () => { circle.SetActive(true); });
                testBGuideSequence.AppendInterval(1);
                testBGuideSequence.SetLoops(-1);
                testBGuideSequence.SetUpdate(true);
                break;
            case 2:
                showPanel = testBGuide2;
                showPanel.SetActive(true);
                break;
            case 3:

                showPanel = stepFive;
                stepFive.SetActive(true);
                sureBtn2.SetActive(false);

                if (stepFive.transform.GetComponent<GraphicRaycaster>() != null)
                {
                    Destroy(stepFive.transform.GetComponent<GraphicRaycaster>());
                }


                testBGuideSequence = DOTween.Sequence();
                testBGuideSequence.Append(finger3.transform.DOScale(1f, 1));
                testBGuideSequence.Join(finger3.transform.DOMoveY(-40, 1f));
                testBGuideSequence.InsertCallback(0, () => { circle2.SetActive(false); });
                testBGuideSequence.InsertCallback(1f, () => { circle2.SetActive(true); });
                testBGuideSequence.AppendInterval(1);
                testBGuideSequence.SetLoops(-1);
                testBGuideSequence.SetUpdate(true);
                break;
            case 4:
                showPanel = testBGuide3;
                showPanel.SetActive(true);
                break;
            case 5:
                showPanel = testBGuide4;
                showPanel.SetActive(true);
                break;
            case 6:
                showPanel = testBGuide5;
                showPanel.SetActive(true);
                break;
            case 7:
                // Pages 7 and 8 pulse their child named TipText to 1.2 scale and back every half
                // second; Find returns null when no such child exists, so the page must contain
                // it.
                showPanel = testBGuide6;

                testBGuideSequence = DOTween.Sequence();
                testBGuideSequence.Append(testBGuide6.transform.Find("TipText").transform.DOScale(1.2f, 0.5f));
                testBGuideSequence.SetLoops(-1, LoopType.Yoyo);
                testBGuideSequence.SetUpdate(true);

                showPanel.SetActive(true);
                break;
            case 8:
                showPanel = testBGuide7;

                testBGuideSequence = DOTween.Sequence();
                testBGuideSequence.Append(testBGuide7.transform.Find("TipText").transform.DOScale(1.2f, 0.5f));
                testBGuideSequence.SetLoops(-1, LoopType.Yoyo);
                testBGuideSequence.SetUpdate(true);

                showPanel.SetActive(true);
                break;
        }
    }

    public void CloseBGuide(int step = 1)
    {
        testBGuideSequence.Kill();

        // Unity's object test is false both for null and for a destroyed page.
        if (showPanel)
        {
            showPanel.SetActive(false);
        }

        GameUIManager.Instance.HideGuidePanel();
    }

    /// <summary>
    /// Opens test-B page 1 to 5. It calls StartTimeScale with 0 (BGOnclick and CloseBGuideClick
    /// later pass 1), sets the localized text and starts the page's finger animation, then reveals
    /// the tip and allows closing.
    /// </summary>
    public void ShowTestBGuide(int step)
    {
        Telretor.Application.Managers.TutorialManager.StartTimeScale(0.01f, 0);

        testBGuide.SetActive(true);

        testBGuideStep = step;

        canClose = false;
        testBGuideTip.SetActive(false);
        switch (step)
        {
            // Page 1 uses the tap loop again, scaling the finger to 0.8 and blinking the point
            // instead of a circle.
            case 1:
                testBGuideLine.SetActive(false);
                testBGuidePoint.SetActive(true);
                testBGuideFinger.SetActive(true);
                testBGuideFinger.transform.localPosition = new Vector3(0, -10, 0f);
                testBGuideText.text = SingletonBase<LanguageData>.Instance.GetText("TestBGuideTip2");
                testBGuideSequence = DOTween.Sequence();
                testBGuideSequence.Append(testBGuideFinger.transform.DOScale(0.8f, 1));
                testBGuideSequence.Join(testBGuideFinger.transform.DOMoveY(-40, 1f));
                testBGuideSequence.InsertCallback(0, () => { testBGuidePoint.SetActive(false); });
                testBGuideSequence.InsertCallback(1f, () => { testBGuidePoint.SetActive(true); });
                testBGuideSequence.AppendInterval(1);
                testBGuideSequence.SetLoops(-1);
                testBGuideSequence.SetUpdate(true);
                break;
            case 2:
                // Page 2 shows the swipe line and a finger swinging between x -228 and 300, kept
                // in fingerTwn for BGOnclick to kill.
                testBGuideLine.SetActive(true);
                testBGuidePoint.SetActive(false);
                testBGuideFinger.SetActive(true);
                testBGuideFinger.transform.localPosition = new Vector3(-228, -13, 0f);
                testBGuideText.text = SingletonBase<LanguageData>.Instance.GetText("TestBGuideTip3");
                testBGuideFinger.transform.localPosition = new Vector3(-228, -13, 0f);
                fingerTwn = testBGuideFinger.transform.DOLocalMoveX(300f, 1f).SetLoops(-1, LoopType.Yoyo);
                fingerTwn.SetUpdate(true);
                break;
            case 3:
                // Pages 3 to 5 show text only; pages 4 and 5 turn each two-character /n in the
                // localized text into a real line break.
                testBGuideLine.SetActive(false);
                testBGuidePoint.SetActive(false);
                testBGuideFinger.SetActive(false);
                testBGuideText.text = SingletonBase<LanguageData>.Instance.GetText("TestBGuideTip4");
                break;
            case 4:
                testBGuideLine.SetActive(false);
                testBGuidePoint.SetActive(false);
                testBGuideFinger.SetActive(false);
                testBGuideText.text =
                    SingletonBase<LanguageData>.Instance.GetText("TestBGuideTip5").Replace("/n", "\n");
                break;
            case 5:
                testBGuideLine.SetActive(false);
                testBGuidePoint.SetActive(false);
                testBGuideFinger.SetActive(false);
                testBGuideText.text =
                    SingletonBase<LanguageData>.Instance.GetText("TestBGuideTip6").Replace("/n", "\n");
                break;
        }

        // This sequence has no tweens, so it completes on its first unscaled update; only then
        // does the tip show and pulse between 1 and 1.2 and canClose turn true.
        Sequence sequence = DOTween.Sequence();
        sequence.OnComplete(() =>
        {
            testBGuideTip.SetActive(true);
            canClose = true;
            testBGuideTip.transform.localScale = Vector3.one;
            tipTwn = testBGuideTip.transform.DOScale(1.2f, 0.5f).SetUpdate(true).SetLoops(-1, LoopType.Yoyo);
        });
        sequence.SetUpdate(true);
    }

    /// <summary>
    /// Hides only the guide panel and the page; BGOnclick kills the tweens after calling this.
    /// </summary>
    public void CloseTestBGuide()
    {
        GameUIManager.Instance.HideGuidePanel();
        testBGuide.SetActive(false);
    }

    /// <summary>
    /// Once set, ShowGuide returns at once for this player.
    /// </summary>
    public void FinishGuide()
    {
        SingletonBase<PlayerData>.Instance.IsFinishShowPlayGameGuide = true;
    }

    /// <summary>
    /// Confirm button of main guide step 2: moves to step 3 and sets TutorialManager's tutorial
    /// step to 2.
    /// </summary>
    public void SureBtnOnclick()
    {
        ShowGuide(3);
        TutorialManager.tutorialStep = 2;
    }

    /// <summary>
    /// Confirm button of perfect guide step 1, moving that guide and its TutorialManager counter to
    /// step 2.
    /// </summary>
    public void PerfectSureBtnOnclick()
    {
        ShowPerfectGuide(2);
        TutorialManager.perfectGuideStep = 2;
    }

    /// <summary>
    /// Background tap on a test-B page: acts only at level 4 or below and after the tip is up, and
    /// clearing canClose first makes a second tap do nothing.
    /// </summary>
    public void BGOnclick()
    {
        if (SingletonBase<PlayerData>.Instance.GameLevel <= 4 &&
            canClose)
        {
            canClose = false;
            TutorialManager.StartTimeScale(0.01f, 1);
            CloseTestBGuide();
            testBGuideSequence.Kill();
            fingerTwn.Kill();
            tipTwn.Kill();
        }
    }

    /// <summary>
    /// Closes the current B page, calls StartTimeScale with 1 and sets the tutorial step to 5.
    /// </summary>
    public void CloseBGuideClick()
    {
        CloseBGuide();
        TutorialManager.StartTimeScale(0.01f, 1);
        TutorialManager.tutorialStep = 5;
    }
}
