// Stand-in for the Unity engine's UI: Selectable and the controls built on it (Button, Toggle,
// Slider). They keep their state; the host's taps call the game's handlers directly.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        private bool on = true;

        /// <summary>A tap on the toggle sets it (the host: `tap name set_isOn False`).</summary>
        public bool isOn
        {
            get { return on; }
            set { on = value; }
        }
    }

    public class Slider : Selectable
    {
        private float current;

        public float minValue;
        public float maxValue = 1f;

        /// <summary>Kept within minValue..maxValue.</summary>
        public float value
        {
            get { return current; }
            set { current = Mathf.Clamp(value, minValue, maxValue); }
        }
    }
}
