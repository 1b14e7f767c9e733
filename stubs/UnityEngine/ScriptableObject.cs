// Stand-in for the Unity engine: ScriptableObject, a data asset (Resources loads it from a JSON
// file of its field values).
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
