/*
 * Moves a train every frame while the Game state is active, and calls TrainManager.ShowTrain(0f)
 * once the train is far enough from the camera along z.
 */
using UnityEngine;

using Telretor.Entities;
using Telretor.Application.Managers;
using Telretor.Managers;

namespace Telretor.Application.Entities
{
    public class Train : Node
    {
        public float runspeed;
        public Vector3 direction;

        void Update()
        {
            if (StatesManager.currentState != StatesManager.State.Game)
                return;

            transform.position += direction * runspeed * Time.deltaTime;

            // A forward-moving train triggers this 150 units ahead of the camera, and any other
            // train 50 units behind it; for example, z 100 with the camera at 160 gives -60.
            if (direction == Vector3.forward)
            {
                if (transform.position.z - CameraManager.camera.GetPositionZ() > 150f)
                {
                    TrainManager.ShowTrain(0f);
                }
            }
            else
            {
                if (transform.position.z - CameraManager.camera.GetPositionZ() < -50f)
                {
                    TrainManager.ShowTrain(0f);
                }
            }
        }

    }
}
