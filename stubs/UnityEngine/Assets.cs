// Stand-in for the Unity engine: the asset types the game loads (sprites, textures, texts, audio
// clips). Art and sound are blank placeholders named after what was asked for.
namespace UnityEngine
{
    public class Sprite : Object { }

    public class Texture : Object { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AudioClip : Object { }
}
