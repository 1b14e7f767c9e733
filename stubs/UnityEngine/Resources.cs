// Stand-in for the Unity engine: Resources, the assets under Resources/ beside the game.
using System;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type) => null;

        public static T[] LoadAll<T>(string path) where T : Object => new T[0];
    }
}
