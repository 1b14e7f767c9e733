/*
 * Freezes and restores every DOTween tween around the game's pause. A pause stops all tweens and
 * starts a 0.2-second sequence tagged with delayTweenName, which sets allowPauseTweensOnFocus and
 * then stops everything again. While that flag is set, regaining focus re-pauses all tweens.
 * Resume and Reset clear the flag, kill that sequence and play all tweens again.
 */
using DG.Tweening;

namespace Telretor.Application.Managers
{
    public static class PauseManager
    {

        //Status
        private const string delayTweenName = "PauseManager.delayTweenName";
        private static bool allowPauseTweensOnFocus;

        public static StatesManager.State previousState;

        //Methods
        public static void Initialize()
        {
            Subscribe();
        }

        private static void Subscribe()
        {
            Telretor.Events.ApplicationResumed += OnApplicationResumed;
            Events.Reset += OnReset;
            Events.Pause += OnPause;
            Events.Resume += OnResume;
            Events.PauseRestartButtonClicked += OnPauseRestartButtonClicked;
        }

        private static void OnApplicationResumed()
        {
            if (allowPauseTweensOnFocus)
            {
                DG.Tweening.DOTween.PauseAll();
            }
        }

        private static void OnReset()
        {
            allowPauseTweensOnFocus = false;
            DG.Tweening.DOTween.Kill(delayTweenName);
            DG.Tweening.DOTween.PlayAll();
        }

        private static void OnPause()
        {
            previousState = StatesManager.previousState;
            DG.Tweening.DOTween.PauseAll();

            // This sequence is built after PauseAll, so it still runs. Its last callback pauses it
            // along with any tween started in those 0.2 seconds.
            DOTween.Sequence()
                .AppendInterval(0.2f)
                .AppendCallback(() =>
                {
                    allowPauseTweensOnFocus = true;
                })
                .AppendCallback(() =>
                {
                    DG.Tweening.DOTween.PauseAll();
                })
                .SetId(delayTweenName);
        }

        private static void OnResume()
        {
            allowPauseTweensOnFocus = false;
            DG.Tweening.DOTween.Kill(delayTweenName);
            DG.Tweening.DOTween.PlayAll();
        }

        private static void OnPauseRestartButtonClicked()
        {
            allowPauseTweensOnFocus = false;
        }

    }
}
