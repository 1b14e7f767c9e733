/*
 * Owns the pooled player entity: it places the player on reset, handles crashes by reviving or
 * ending the run, and keeps the sensitivity in PlayerData. On Reset the pool is cleared and a new
 * player is set either at the origin or, when the last level succeeded, at the finish point saved
 * with z zeroed. A crash starts a one-second timer sequence. In endless mode it then shows a
 * reborn or distance panel; otherwise it calls Revive. Revive finds a clear spot near the camera's
 * z, moves the camera and spawns a fresh player, while a looping SlowUpdate destroys other players
 * left behind the camera.
 */
using UnityEngine;
using DG.Tweening;


namespace Telretor.Application.Managers
{
    public static class PlayerManager
    {
        //Status
        public static Entities.Player player;
        /// <summary>
        /// Always the origin; OnReset adds the player's vertical offset to its y.
        /// </summary>
        private static readonly Vector3 playerStartPos = new Vector3(0f, 0f, 0f);
        /// <summary>
        /// Set by OnFinishState with z forced to 0. OnReset uses it only when the level succeeded.
        /// </summary>
        private static Vector3 playerFinishPosition;
        private static float sensitivity;
        /// <summary>
        /// Id of the delayed crash sequence. OnReset kills it so a pending revive or state change
        /// does not fire after the run restarts.
        /// </summary>
        private const string timerTweenName = "timer.tween";
        private static int rebornCount;
        /// <summary>
        /// Fixed to true, so OnPlayerCrash always takes the revive branch.
        /// </summary>
        private static bool instantReviveAllowed
        {
            get
            {
                return true;
            }
        }

        public static void Initialize()
        {
            Subscribe();
            LoadSensitivity();
            // Only Initialize zeroes this count. OnReset leaves it as is, so reborn offers are
            // counted across runs within one session.
            rebornCount = 0;
        }

        private static void Subscribe()
        {
            Telretor.Events.ApplicationStarted += OnApplicationStarted;
            Events.Reset += OnReset;
            Events.FinishState += OnFinishState;
            Events.PlayerCrashed += OnPlayerCrash;
        }

        /// <summary>
        /// Every manager has initialized (the camera among them): SlowUpdate runs from here on
        /// DOTween's update, as BotsManager runs its own.
        /// </summary>
        private static void OnApplicationStarted()
        {
            // With -1 loops the callback repeats without end, so SlowUpdate keeps running for the
            // life of the application.
            DOTween.Sequence().AppendCallback(SlowUpdate).SetLoops(-1);
        }

        private static void OnReset()
        {
            // Clearing first removes earlier and revived players before exactly one new player is
            // created.
            Telretor.Managers.PoolsManager.GetPool<Entities.Player>().Clear();
            player = Telretor.Managers.PoolsManager.CreateElement<Entities.Player>();
            if (LevelsManager.currentLevelSucceed)
            {
                // Starting from the saved finish point lets the next run continue from where the
                // successful one ended.
                player.SetPosition(playerFinishPosition + new Vector3(0, player.GetVerticalOffset(), 0));
            }
            else
            {
                player.SetPosition(playerStartPos + new Vector3(0, player.GetVerticalOffset(), 0));
            }
            player.Reset();
            DG.Tweening.DOTween.Kill(timerTweenName);
        }

        private static void OnFinishState()
        {
            // Only x and y of the finish point are kept; z goes back to 0, as in playerStartPos.
            playerFinishPosition = player.GetPosition();
            playerFinishPosition.z = 0;
        }


        public static float GetSensitivity()
        {
            return sensitivity;
        }

        public static void SetSensitivity(float value)
        {
            // Saves right away, so PlayerData always holds the current value.
            sensitivity = value;
            SaveSensitivity();
        }

        private static void LoadSensitivity()
        {
            sensitivity = SingletonBase<PlayerData>.Instance.Sensitivity;
        }

        private static void SaveSensitivity()
        {
            SingletonBase<PlayerData>.Instance.Sensitivity = sensitivity;
        }
        private static void OnPlayerCrash()
        {
            if (instantReviveAllowed)
            {
                float delay = 1f;
                DOTween.Sequence()
                    .AppendInterval(delay)
                    .AppendCallback(() =>
                    {
                        // Endless mode counts each crash. Other modes log a death event for the
                        // current scene and revive at once.
                        if (SingletonBase<PlayerData>.Instance.GameMode == GameMode.EndLessMode)
                        {
                            rebornCount++;
                            // With distanceReborn on, the cap comes from PlayerData. For example,
                            // with distanceRebornCount 2, crashes 1 and 2 offer a reborn and the
                            // third shows the distance panel. Otherwise the cap is fixed by
                            // rebornCount < 2, which gives one reborn offer and then the distance
                            // panel.
                            if (SingletonBase<PlayerData>.Instance.distanceReborn)
                            {
                                if (rebornCount <= SingletonBase<PlayerData>.Instance.distanceRebornCount)
                                {
                                    MonoSingletonBase<GameUIManager>.Instance.ShowPanel(PanelType.RebornPanel);
                                }
                                else
                                {
                                    MonoSingletonBase<GameUIManager>.Instance.ShowPanel(PanelType.DistancePanel);
                                }
                            }
                            else
                            {
                                if (rebornCount < 2)
                                {
                                    MonoSingletonBase<GameUIManager>.Instance.ShowPanel(PanelType.RebornPanel);
                                }
                                else
                                {
                                    MonoSingletonBase<GameUIManager>.Instance.ShowPanel(PanelType.DistancePanel);
                                }
                            }
                        }
                        else
                        {
                            CollectInfoEvent.SendEventWithCount(CollectEventType.Dead_, ((SceneType)SingletonBase<PlayerData>.Instance.GameScene).ToString());
                            Revive();
                        }
                        
                    })
                    .SetId(timerTweenName);
            }
            else
            {
                StatesManager.ChangeState(StatesManager.State.Lose);
                DOTween.Sequence()
                    .AppendInterval(2)
                    .AppendCallback(() =>
                    {
                        StatesManager.ChangeState(StatesManager.State.Finish);
                    })
                    .SetId(timerTweenName);
            }
         
        }

        public static void Revive()
        {
            var camera = Telretor.Managers.CameraManager.camera as MainCamera;
            var camPos = camera.GetPosition();
            // The spawn point sits at x 0, y 0, at a z five less than the camera's.
            var spawnPoint = Vector3.forward * (camPos.z - 5);
            var spawnExtend = new Vector3(4, 3, 4);
            var available = true;
            do
            {
                // Steps the spawn z up by one until a box with half extents 4, 3, 4 touches no
                // boost platform, trampoline or ramp ground. For example, a camera at z 100 tests
                // z 95, then 96, and so on.
                available = !Physics.CheckBox(spawnPoint, spawnExtend, Quaternion.identity, LayerMask.GetMask("BoostPlatform", "Trampoline", "RampGround"));

                if (!available)
                {
                    spawnPoint.z += 1;
                }
            }
            while (available == false);

            // The target of spawn z + 5 restores the camera's original five-unit offset from the
            // spawn point. The player is created only inside this callback.
            camera.MoveToward(spawnPoint.z + 5, () =>
            {
                // Boxes inside a doubled box swept 0.5 units forward are destroyed, so the revived
                // player does not appear inside one.
                var hits = Physics.BoxCastAll(spawnPoint, spawnExtend * 2, Vector3.forward, Quaternion.identity, 0.5f, LayerMask.GetMask("Box"));
                foreach (var hit in hits)
                {
                    var box = hit.collider.GetComponent<Entities.Box>();
                    if (box != null)
                    {
                        box.Destroy();
                    }
                }
                player = Telretor.Managers.PoolsManager.CreateElement<Entities.Player>();
                player.SetPosition(spawnPoint);
                player.Reset();
                player.guideStep = 2;
                player.SetState(Entities.Character.State.Start);
                player.SetState(Entities.Character.State.Normal);
                // Other managers now see the new player. The crashed one stays active in the pool
                // until SlowUpdate destroys it.
                CharactersManager.UpdatePlayerReference();
                player.AnimateRevive();
            });
        }
        private static void SlowUpdate()
        {
            var cameraPos = Telretor.Managers.CameraManager.camera.GetPosition();
            var players = Telretor.Managers.PoolsManager.GetPoolActiveElements<Entities.Player>();
            foreach (var activePlayer in players)
            {
                // Example: with the camera at z 150, any other active player with z below 130 is
                // destroyed. The current player is never removed here.
                if (activePlayer.GetPositionZ() + 20 < cameraPos.z && player != activePlayer)
                {
                    activePlayer.Destroy();
                }
            }
        }
    }
}
