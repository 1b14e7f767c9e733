// Stand-in for the Unity engine: Object, the base of everything the engine owns. A destroyed
// object compares equal to null, as in Unity; Destroy takes effect at the end of the frame.
using System;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => (name ?? "") + " (" + GetType().FullName + ")";

        /// <summary>Destroys a GameObject (with its children) or a component at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null)) PlayerLoop.QueueDestroy(obj);
        }

        /// <summary>Keeps the root of the object's hierarchy through scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            go.transform.root.gameObject.keepOnLoad = true;
        }

        /// <summary>The first component of type T on an active GameObject of the loaded scenes.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject root in PlayerLoop.roots.ToArray())
            {
                T found = root.FindInTree<T>();
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// Clones a GameObject with its children and components (a component: its GameObject, and
        /// the clone's component is returned). Field values are copied; references to objects
        /// inside the copied tree point to the copies. Awake and OnEnable run on the clone.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            return (T)ObjectCloner.Clone(original);
        }
    }
}
