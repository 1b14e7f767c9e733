// Stand-in for the Unity engine: SpriteAtlas, a sheet of sprites looked up by name. The art is not
// here: each sprite is a blank placeholder named as asked for.
namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        public Sprite GetSprite(string name) => new Sprite { name = name };
    }
}
