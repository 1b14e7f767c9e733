// Stand-in for the Unity engine: Light. It keeps its colour; nothing is lit.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public Color color = Color.white;
    }
}
