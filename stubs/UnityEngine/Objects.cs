// Stands in for UnityEngine's object model: Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour, ScriptableObject, and the asset types the game loads (TextAsset, Texture, AudioClip, WWW).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        // As in Unity: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            if (a is null) return b is null || b.destroyed;
            if (b is null) return a.destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object x ? this == x : o is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original);
        public static Object Instantiate(Object original) => Clone(original);

        /// <summary>
        /// With t of 0 the object is destroyed at once, while Unity always defers destruction to
        /// the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (obj is null) return;
            if (t > 0) EngineDriver.delayed.Add((obj, Time.time + t));
            else DestroyNow(obj);
        }

        /// <summary>
        /// Does nothing in this stub, whereas Unity keeps the target alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                MarkDestroyed(go);
                go.transform.Attach(null, false);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is silently ignored here, while Unity refuses it with a
                // logged error.
                if (c is Transform) return;
                c.destroyed = true;
                c.go.comps.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.comps) c.destroyed = true;
            foreach (var child in go.transform.children) MarkDestroyed(child.go);
        }

        static Object Clone(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null) return (Object)original.MemberwiseClone();
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject root = CloneTree(src, map, pairs);
            root.name = src.name + "(Clone)";
            foreach (var (from, to) in pairs)
                for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Copies every field, private ones included, except [NonSerialized] and
                        // delegate fields, whereas Unity copies only the fields it serializes.
                        if (f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                        object v = f.GetValue(from);
                        if (v != null && map.TryGetValue(v, out object mapped)) v = mapped;
                        f.SetValue(to, v);
                    }
            root.transform.Attach(null, false);
            EngineDriver.AwakeTree(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, false) { active = src.active };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.comps)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in src.transform.children)
                CloneTree(child.go, map, pairs).transform.Attach(go.transform, false);
            return go;
        }
    }

    public enum PrimitiveType { Cube }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool asset, active = true;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { EngineDriver.roots.Add(this); }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            transform = new Transform { go = this };
            comps.Add(transform);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && !asset && active && (transform.parentT == null || transform.parentT.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            EngineDriver.AwakeTree(this);
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps)
                if (c is T t) return t;
            return default;
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy) EngineDriver.Awake(mb);
            return c;
        }

        internal void Add(Component c)
        {
            c.go = this;
            comps.Add(c);
            if (!asset && c is MonoBehaviour mb) EngineDriver.behaviours.Add(mb);
        }

        // Active objects only; the path starts at any object named as its first part.
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/', 2);
            foreach (var root in EngineDriver.roots.ToArray())
            {
                var found = Find(root.transform, parts);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject Find(Transform t, string[] parts)
        {
            if (!t.go.activeInHierarchy) return null;
            if (t.name == parts[0])
            {
                var hit = parts.Length == 1 ? t : t.Find(parts[1]);
                if (hit != null && hit.go.activeInHierarchy) return hit.go;
            }
            foreach (var child in t.children)
            {
                var found = Find(child, parts);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// Gives an empty object, without the mesh and collider that Unity adds.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type) => new GameObject(type.ToString());
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        // Follows the parents' local positions; rotation and scale are left out.
        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT == null ? value : value - parentT.position;
        }

        // As in Unity, the object keeps its place in the world.
        public Transform parent
        {
            get => parentT;
            set
            {
                // Only the world position is kept. Unity also adjusts local rotation and scale so
                // that they stay the same in world space.
                Vector3 world = position;
                Attach(value, true);
                position = world;
            }
        }

        internal void Attach(Transform p, bool awake)
        {
            if (parentT != null) parentT.children.Remove(this);
            else EngineDriver.roots.Remove(go);
            parentT = p;
            if (p != null) p.children.Add(this);
            else if (!go.asset && !go.destroyed) EngineDriver.roots.Add(go);
            if (awake) EngineDriver.AwakeTree(go);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Texture : Object { }
    public class AudioClip : Object { }
    /// <summary>
    /// Empty here, whereas Unity's WWW downloads from a URL.
    /// </summary>
    public class WWW { }
}
