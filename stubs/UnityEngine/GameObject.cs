// Stand-in for the Unity engine: GameObject, a node of the scene holding a Transform and
// components. A GameObject made by a prefab loader is an asset: never active, never in a scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool keepOnLoad;
        private bool active = true;
        private readonly Transform trans;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            // Every object gets a RectTransform here, even one never placed under a canvas, unlike
            // Unity, where a GameObject made by this constructor has a plain Transform.
            trans = new RectTransform();
            trans.Attach(this);
            components.Add(trans);
            if (!asset) PlayerLoop.roots.Add(this);
        }

        public Transform transform => trans;
        public GameObject gameObject => this;
        public bool activeSelf => active;

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !active) return false;
                Transform parent = trans.parent;
                return parent == null ? !isAsset : parent.gameObject.activeInHierarchy;
            }
        }

        /// <summary>Activating runs Awake (once) and OnEnable below; deactivating runs OnDisable.</summary>
        public void SetActive(bool value)
        {
            if (value == active) return;
            bool was = activeInHierarchy;
            active = value;
            if (activeInHierarchy != was) PlayerLoop.PropagateActive(this, !was);
        }

        internal void SetActiveRaw(bool value) { active = value; }

        public bool CompareTag(string value) => tag == value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return trans;
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            if (activeInHierarchy && !PlayerLoop.loadingScene) PlayerLoop.Awaken(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (!c.destroyed && c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        /// <summary>This object first, then its children depth first; only active ones unless asked.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (GameObject go in Walk(includeInactive))
            {
                T t = go.GetComponent<T>();
                if (t != null) return t;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            foreach (GameObject go in Walk(includeInactive)) list.AddRange(go.GetComponents<T>());
            return list.ToArray();
        }

        /// <summary>This object first, then its parents; only active ones unless asked.</summary>
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = trans; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        private IEnumerable<GameObject> Walk(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in trans.Children())
                foreach (GameObject go in child.gameObject.Walk(includeInactive))
                    yield return go;
        }

        internal T FindInTree<T>() where T : Object
        {
            if (!activeInHierarchy) return null;
            foreach (Component c in components)
                if (!c.destroyed && c is T t) return t;
            if (this is T self) return self;
            foreach (Transform child in trans.Children())
            {
                T found = child.gameObject.FindInTree<T>();
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// An active GameObject by name, or by path from a root ("Canvas/UI/MainPanel").
        /// </summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject root in PlayerLoop.roots.ToArray())
                {
                    if (root.destroyed || root.name != rootName) continue;
                    Transform t = slash < 0 ? root.transform : root.transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (GameObject root in PlayerLoop.roots.ToArray())
                foreach (GameObject go in root.Walk(false))
                    if (go.name == name) return go;
            return null;
        }

        /// <summary>Calls the method of that name on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed)
                    PlayerLoop.Message(mb, methodName, value);
        }
    }
}
