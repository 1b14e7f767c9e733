/*
 * Sets up DOTween and pauses every tween on application pause, then plays every tween on resume.
 */
using DG.Tweening;

namespace Telretor.Managers
{
    public static class TweensManager
    {
        #region Methods

        public static void Initialize()
        {
            Subscribe();
            // Init arguments: recycling is off, safe mode is off, and only errors are logged.
            // Capacity is 500 tweeners and 100 sequences.
            DOTween.Init(false, false, LogBehaviour.ErrorsOnly).SetCapacity(500, 100);
            DOTween.defaultEaseType = Ease.Linear;
            DOTween.defaultUpdateType = UpdateType.Normal;
        }

        #endregion

        #region Subscribe methods

        private static void Subscribe()
        {
            Events.ApplicationPaused += OnApplicationPaused;
            Events.ApplicationResumed += OnApplicationResumed;
        }

        #endregion

        #region Events methods

        private static void OnApplicationPaused(bool audio)
        {
            DOTween.PauseAll();
        }

        private static void OnApplicationResumed()
        {
            // PlayAll also starts tweens that were paused for other reasons before the application
            // paused.
            DOTween.PlayAll();
        }

        #endregion
    }
}
