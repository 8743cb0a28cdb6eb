// Stand-in for the Unity engine (not the real UnityEngine): the object model of game objects,
// components and transforms, Instantiate and Destroy, written from what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model. An Object counts as null once it is destroyed. Instantiate
    /// copies a game object's tree and then its components' serialised fields. Lookups walk each
    /// transform's child list.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    /// <summary>
    /// RequireComponent drops its type here, so AddComponent never adds the required component as
    /// Unity does.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
    /// <summary>Lower orders run their messages first within a phase of the frame.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DefaultExecutionOrder : Attribute { public int order; public DefaultExecutionOrder(int order) { this.order = order; } }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Gives the bare name, while Unity adds the type in brackets, as in "Player
        /// (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null); }
        public static Object Instantiate(Object original) { return Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, position, rotation); }

        static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            // Only game objects and components can be copied here. Any other Object, such as a
            // PhysicsMaterial2D, fails the cast and throws, whereas Unity clones it.
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            // The copy keeps the source's name, while Unity appends "(Clone)".
            GameObject copy = source.CloneTree(map, null);
            foreach (var pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) Serialization.CopyFields(pair.Key, pair.Value, map);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            copy.isAsset = false;
            PlayerLoop.version++;
            PlayerLoop.Refresh(copy);
            return map[original];
        }

        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { if (obj) PlayerLoop.QueueDestroy(obj, Time.time + t); }
        public static void DestroyImmediate(Object obj) { if (obj) PlayerLoop.DestroyNow(obj); }
        /// <summary>
        /// Does nothing here, while Unity keeps the object alive through scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) { }

        /// <summary>The components of this type on active objects in the scene.</summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return PlayerLoop.All<T>().Where(c => c.gameObject.activeInHierarchy).ToArray();
        }
    }

    /// <summary>Copies a component's serialised fields the way the engine's prefab copy does.</summary>
    static class Serialization
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] Fields(Type t)
        {
            FieldInfo[] result;
            if (cache.TryGetValue(t, out result)) return result;
            var list = new List<FieldInfo>();
            for (Type k = t; k != null && k != typeof(Component) && k != typeof(object); k = k.BaseType)
                foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) list.Add(f);
            return cache[t] = list.ToArray();
        }

        public static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static object Copy(object v, Dictionary<Object, Object> map)
        {
            // Delegates are shared with the copy here, and a null serialisable class stays null.
            // Unity instead leaves plain delegates unserialised and fills such a field with a new
            // instance.
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum || v is Delegate) return v;
            Object o = v as Object;
            if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            Array a = v as Array;
            if (a != null)
            {
                Array c = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) c.SetValue(Copy(a.GetValue(i), map), i);
                return c;
            }
            IList l = v as IList;
            if (l != null && v.GetType().IsGenericType)
            {
                IList c = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) c.Add(Copy(e, map));
                return c;
            }
            if (v.GetType().IsDefined(typeof(SerializableAttribute), false) && !v.GetType().IsValueType && !(v is AnimationCurve))
            {
                object c = Activator.CreateInstance(v.GetType(), true);
                CopyFields(v, c, map);
                return c;
            }
            return v;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public string tag = "Untagged";
        public int layer;
        internal bool activeSelfValue = true;
        internal bool isAsset;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            bool rect = types.Contains(typeof(RectTransform));
            transform = rect ? new RectTransform() : new Transform();
            Attach(transform);
            PlayerLoop.roots.Add(this);
            PlayerLoop.version++;
            foreach (Type t in types) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelfValue || destroyed) return false;
                Transform p = transform.parent;
                return p != null ? p.gameObject.activeInHierarchy : !isAsset;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            PlayerLoop.Refresh(this);
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            PlayerLoop.version++;
        }

        public Component AddComponent(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            Attach(c);
            if (c is MonoBehaviour) PlayerLoop.Register((MonoBehaviour)c);
            if (c is Behaviour) PlayerLoop.Refresh(this);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type t) { foreach (Component c in components) if (t.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
        public T GetComponent<T>() { foreach (Component c in components) if (c is T && !c.destroyed) return (T)(object)c; return default(T); }
        public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject g, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            list.AddRange(g.GetComponents<T>());
            foreach (Transform child in g.transform.children) Collect(child.gameObject, list, includeInactive);
        }

        /// <summary>
        /// Any string is simply compared here, while Unity reports an error for a tag that is not
        /// defined.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        /// <summary>
        /// Matches the whole name only, while Unity's Find also takes a path through the hierarchy
        /// separated by '/'.
        /// </summary>
        public static GameObject Find(string name)
        {
            return PlayerLoop.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string t)
        {
            return PlayerLoop.AllObjects().Where(g => g.tag == t && g.activeInHierarchy).ToArray();
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map, Transform parent)
        {
            var copy = new GameObject(name, transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = tag;
            copy.layer = layer;
            copy.activeSelfValue = activeSelfValue;
            copy.isAsset = true;
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            if (parent != null) copy.transform.AttachTo(parent);
            foreach (Component c in components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                if (c is Behaviour) ((Behaviour)cc).enabledValue = ((Behaviour)c).enabledValue;
                if (cc is MonoBehaviour) PlayerLoop.Register((MonoBehaviour)cc);
                map[c] = cc;
            }
            foreach (Transform child in transform.children.ToArray()) child.gameObject.CloneTree(map, copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        GameObject owner;
        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public Component GetComponent(Type t) { return owner.GetComponent(t); }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public bool CompareTag(string t) { return owner.tag == t; }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentValue; } set { SetParent(value, true); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int i) { return children[i]; }
        public Transform root { get { return parentValue == null ? this : parentValue.root; } }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Vector3 lossyScale { get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); } }
        public Quaternion rotation
        {
            get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
            set { localRotation = parentValue == null ? value : parentValue.rotation.inverse * value; }
        }
        public Vector3 position
        {
            get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
            set
            {
                localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value);
                // Moving a body by hand wakes it, as the engine does.
                Rigidbody2D body = Physics2D.stepping ? null : gameObject.GetComponent<Rigidbody2D>();
                if (body != null) body.WakeUp();
            }
        }
        /// <summary>
        /// Only z survives the getter, so x and y read as 0, whereas Unity returns all three
        /// angles.
        /// </summary>
        public Vector3 eulerAngles { get { return new Vector3(0, 0, rotation.zAngle); } set { rotation = Quaternion.Euler(value); } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, q = rotation.inverse * (p - position);
            return new Vector3(s.x != 0 ? q.x / s.x : 0, s.y != 0 ? q.y / s.y : 0, s.z != 0 ? q.z / s.z : 0);
        }

        public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
        public void Rotate(Vector3 e) { Rotate(e.x, e.y, e.z); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
            AttachTo(p);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(ps.x != 0 ? scale.x / ps.x : 0, ps.y != 0 ? scale.y / ps.y : 0, ps.z != 0 ? scale.z / ps.z : 0);
            }
            PlayerLoop.Refresh(gameObject);
        }

        internal void AttachTo(Transform p)
        {
            if (parentValue != null) parentValue.children.Remove(this);
            else PlayerLoop.roots.Remove(gameObject);
            parentValue = p;
            if (p != null) p.children.Add(this);
            else if (!destroyed) PlayerLoop.roots.Add(gameObject);
            PlayerLoop.version++;
        }

        /// <summary>
        /// Has no effect on a root here, while Unity reorders the scene's root objects.
        /// </summary>
        public void SetSiblingIndex(int i)
        {
            List<Transform> list = parentValue != null ? parentValue.children : null;
            if (list == null) return;
            list.Remove(this);
            list.Insert(Mathf.Clamp(i, 0, list.Count), this);
        }

        /// <summary>Finds a descendant by a path of child names such as "Background/Tooltip".</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;
        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (!ReferenceEquals(gameObject, null)) PlayerLoop.Refresh(gameObject);
            }
        }
        public bool isActiveAndEnabled { get { return enabledValue && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnableCalled, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogErrorFormat("Coroutine couldn't be started because the game object '{0}' is inactive!", name);
                return null;
            }
            var c = new Coroutine(this, routine);
            coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopAllCoroutines() { foreach (Coroutine c in coroutines) c.done = true; coroutines.Clear(); }
    }
}
