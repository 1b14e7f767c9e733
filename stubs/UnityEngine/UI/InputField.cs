// Stand-in for the Unity engine's UI: InputField, a text box. It keeps its text; onEndEdit is
// called when the player finishes typing.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public string text = "";
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
    }
}
