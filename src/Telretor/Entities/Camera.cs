namespace Telretor.Entities
{
    /// <summary>
    /// A camera rig: the engine's camera sits on it or below it.
    /// </summary>
    public class Camera : Node
    {
        public UnityEngine.Camera GetCamera()
        {
            return GetComponentInChildren<UnityEngine.Camera>(true);
        }
    }
}
