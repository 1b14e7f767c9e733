/*
 * Offsets the ground node vertically on activation according to the player's scene, with game mode
 * 2 always treated as the West scene.
 */
using DG.Tweening;
using UnityEngine;
using Telretor.Entities;
using Telretor.Application.Managers;

namespace Telretor.Application.Entities
{
    public class Ground : Node
    {
        public override void Activate()
        {
            base.Activate();
            SceneType sceneType = (SceneType)SingletonBase<PlayerData>.Instance.GameScene;
            if (SingletonBase<PlayerData>.Instance.GameMode == 2)
            {
                sceneType = SceneType.West;
            }
            // City sits at 0, Beach at -0.12, and Forest, Cave and West at -0.13; any other scene
            // value leaves the current position unchanged.
            switch (sceneType)
            {
                case SceneType.City:
                    transform.position = new Vector3(0, 0, 0);
                    break;

                case SceneType.Forest:
                    transform.position = new Vector3(0, -0.13f, 0);
                    break;
                case SceneType.Cave:
                    transform.position = new Vector3(0, -0.13f, 0);
                    break;
                case SceneType.Beach:
                    transform.position = new Vector3(0, -0.12f, 0);
                    break;

                case SceneType.West:
                    transform.position = new Vector3(0, -0.13f, 0);
                    break;
            }
        }
    }
}
