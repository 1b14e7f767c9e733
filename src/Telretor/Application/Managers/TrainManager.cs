/*
 * Runs a train only in the Beach scene. Elsewhere Initialize returns early, so no train is created
 * and no start handler is subscribed. The train is instantiated hidden at 0.6 scale. Two seconds
 * after start, ShowTrain activates it on one of two x positions, chosen at random, at runspeed
 * 100. Heading forward, it starts 50 units below the camera's z; heading back, it starts 100 units
 * above.
 */
using UnityEngine;
using DG.Tweening;
using Telretor.Application.Entities;

namespace Telretor.Application.Managers
{
    public class TrainManager
    {
        private static Train train;

        public static void Initialize()
        {
            if (SingletonBase<PlayerData>.Instance.GameScene != (int)SceneType.Beach)
                return;
            Subscribe();
            train = Telretor.Managers.PrefabsManager.Instantiate<Train>("Beach/Train");
            train.gameObject.SetActive(false);
            train.transform.localScale = Vector3.one * 0.6f;
            train.transform.position = new Vector3(11f, 0f, -100f);
        }

        private static void Subscribe()
        {
            Telretor.Events.ApplicationStarted += OnApplicationStarted;
        }
        private static void Unsubscribe()
        {
            Telretor.Events.ApplicationStarted -= OnApplicationStarted;
        }
        private static void OnApplicationStarted()
        {
            ShowTrain(2f);
        }
        /// <summary>
        /// Relies on the train created in Initialize, which exists only in the Beach scene. Each
        /// call places and starts the train once and schedules no repeat.
        /// </summary>
        public static void ShowTrain(float interval)
        {
            DOTween.Sequence().AppendInterval(interval).AppendCallback(() =>
            {
                train.gameObject.SetActive(true);
                Vector3 trainStartPos = Vector3.zero;
                // Random.Range(0, 2) gives 0 or 1 with equal chance. The 180-degree turn about y
                // makes the train face along Vector3.back.
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    train.direction = Vector3.forward;
                    train.transform.localEulerAngles = Vector3.zero;
                    trainStartPos = new Vector3(6.9528f, 0f, Telretor.Managers.CameraManager.camera.GetPositionZ() - 50f);
                }
                else
                {
                    train.direction = Vector3.back;
                    train.transform.localEulerAngles = new Vector3(0, 180, 0);
                    trainStartPos = new Vector3(10.21774f, 0f, Telretor.Managers.CameraManager.camera.GetPositionZ() + 100f);
                }
                train.transform.position = trainStartPos;
                train.runspeed = 100f;
            });
        }
    }
}
