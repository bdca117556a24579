// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, coroutines, and the host's frame loop (EngineHost, which only the host part calls).
// Not Unity's code: a plain replacement written for this project, holding only what the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed;
        string m_name = string.Empty;
        public virtual string name { get => m_name; set => m_name = value; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.m_destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool aLive = a, bLive = b;
            // In this stub, two different destroyed objects compare equal, because both count as
            // null. Unity compares two non-null references by instance ID, so two distinct
            // destroyed objects are unequal there.
            if (!aLive || !bLive) return aLive == bLive;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && !this;
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives the bare name here. Unity's ToString adds the type in brackets, as in "Cube
        /// (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name;

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object =>
            Instantiate(original, parent, (position, rotation));
        static T Instantiate<T>(T original, Transform parent, (Vector3, Quaternion)? place) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = EngineHost.Clone(source, map);
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            if (place.HasValue) { copy.transform.position = place.Value.Item1; copy.transform.rotation = place.Value.Item2; }
            copy.SetActive(source.activeSelf);
            return (T)map[original];
        }

        /// <summary>
        /// Only marks the objects destroyed and unlinks them in this stub, and sends no message.
        /// Unity calls OnDisable and OnDestroy on the scripts of an object it destroys.
        /// </summary>
        public static void DestroyImmediate(Object o, bool allowDestroyingAssets = false) => EngineHost.Destroy(o);

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineHost.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_components)
                        if (c is T t) return t;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_active = true;
        public string tag = "Untagged";
        public int layer;
        /// <summary>Stand-in only: a prefab asset, kept out of the scene (no messages, not found).</summary>
        public bool isAsset;
        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            Attach(new Transform());
            EngineHost.s_objects.Add(this);
        }

        public bool activeSelf => m_active;
        public bool activeInHierarchy => m_active && !m_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool inScene
        {
            get { Transform t = transform; while (t.parent != null) t = t.parent; return !t.gameObject.isAsset && !m_destroyed; }
        }

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            bool was = activeInHierarchy;
            m_active = value;
            EngineHost.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            if (inScene && activeInHierarchy) EngineHost.Wake(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.m_gameObject = this;
            if (!(c is Transform t)) { m_components.Add(c); return; }
            Transform old = transform;
            transform = t;
            m_components.Insert(0, t);
            if (old == null) return;
            m_components.Remove(old);
            t.CopyFrom(old);
            Transform parent = old.parent;
            old.Detach();
            t.SetParent(parent, false);
            foreach (Transform child in old) child.SetParent(t, false);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components) if (c is T t && !c.m_destroyed) return t;
            return default;
        }
        public T[] GetComponents<T>() => m_components.Where(c => !c.m_destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform)
            {
                T found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default;
        }
        public T GetComponentInParent<T>()
        {
            // Searches inactive objects as well in this stub. Unity's GetComponentInParent without
            // includeInactive returns components only from active objects.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>Calls the named method on every script of this object, as the engine's messages do.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            // A method that no script defines is passed over silently here. Unity's SendMessage by
            // default uses RequireReceiver and logs an error when nothing receives the message.
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
                EngineHost.Call(mb, methodName, value);
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject.transform;
        public override string name { get => m_gameObject.name; set => m_gameObject.name = value; }
        public string tag { get => m_gameObject.tag; set => m_gameObject.tag = value; }
        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null) => m_gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour mb && mb.m_awoken && gameObject.activeInHierarchy && gameObject.inScene)
                    EngineHost.Call(mb, value ? "OnEnable" : "OnDisable", null);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken, m_started;
        internal List<Coroutine> m_coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)EngineHost.Call(this, methodName, null), methodName);
        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            var c = new Coroutine(routine, methodName);
            m_coroutines.Add(c);
            if (!c.Step()) m_coroutines.Remove(c);
            return c;
        }
        public void StopCoroutine(string methodName) => m_coroutines.RemoveAll(c => c.m_methodName == methodName);
        public void StopAllCoroutines() => m_coroutines.Clear();
        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly IEnumerator m_routine;
        internal readonly string m_methodName;
        float m_resumeAt;
        int m_lastFrame;

        internal Coroutine(IEnumerator routine, string methodName) { m_routine = routine; m_methodName = methodName; }

        /// <summary>Runs the routine to its next yield when its wait is over; false once it has ended.</summary>
        internal bool Step()
        {
            if (Time.time < m_resumeAt - 1e-5f) return true;
            m_lastFrame = Time.frameCount;
            if (!m_routine.MoveNext()) return false;
            // Only WaitForSeconds holds the routine back in this stub. Any other yielded value,
            // including a nested Coroutine, resumes the routine on the next frame, whereas Unity
            // waits for a yielded coroutine to finish.
            m_resumeAt = m_routine.Current is WaitForSeconds w ? Time.time + w.m_seconds : 0;
            return true;
        }
        internal bool RanThisFrame => m_lastFrame == Time.frameCount;
    }

    public class Transform : Component, IEnumerable
    {
        Transform m_parent;
        readonly List<Transform> m_children = new List<Transform>();
        Vector3 m_localEuler;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        internal static Vector3 Wrap(Vector3 e)
        {
            float W(float a) { a %= 360f; if (a < 0) a += 360f; return a >= 359.9999f ? 0 : a; }
            return new Vector3(W(e.x), W(e.y), W(e.z));
        }

        internal void CopyFrom(Transform t)
        {
            localPosition = t.localPosition; localScale = t.localScale; m_localEuler = t.m_localEuler;
        }

        public Transform parent { get => m_parent; set => SetParent(value, true); }
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            m_parent?.m_children.Remove(this);
            m_parent = p;
            p?.m_children.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
            EngineHost.ActiveChanged(gameObject, was);
        }

        public Vector3 localEulerAngles { get => m_localEuler; set => m_localEuler = Wrap(value); }
        public Quaternion localRotation { get => Quaternion.Euler(m_localEuler); set => m_localEuler = value.eulerAngles; }
        public Quaternion rotation
        {
            get => m_parent == null ? localRotation : m_parent.rotation * localRotation;
            set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }
        public Vector3 eulerAngles
        {
            get => m_parent == null ? m_localEuler : rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }
        public Vector3 lossyScale => m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale);
        public Vector3 position
        {
            get => m_parent == null ? localPosition : m_parent.position + m_parent.rotation * Vector3.Scale(m_parent.lossyScale, localPosition);
            set
            {
                if (m_parent == null) { localPosition = value; return; }
                Vector3 local = Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position);
                Vector3 s = m_parent.lossyScale;
                localPosition = new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
            }
        }

        internal void Detach() { m_parent?.m_children.Remove(this); m_parent = null; }
        /// <summary>The descendant at a path of child names such as "a/b", or null.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
                if ((t = t.m_children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }
        public Transform GetChild(int index) => m_children[index];
        public IEnumerator GetEnumerator() => m_children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// This stub treats anchoredPosition as the local position. In Unity, anchoredPosition is
        /// the pivot's position measured from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }

    /// <summary>
    /// Stand-in only: the host's side of the engine. Frame runs one frame with the given delta time:
    /// Start (before a script's first Update), Update, coroutines, then tweens. Nothing in src/ calls it.
    /// </summary>
    public static class EngineHost
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo[]> s_methods = new Dictionary<(Type, string), MethodInfo[]>();

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            Input.BeginFrame();
            List<MonoBehaviour> scripts = LiveScripts();
            foreach (MonoBehaviour mb in scripts)
                if (!mb.m_started && IsLive(mb)) { mb.m_started = true; Call(mb, "Start", null); }
            // Only Start and Update are sent each frame in this stub. FixedUpdate and LateUpdate
            // never run, unlike in Unity.
            foreach (MonoBehaviour mb in scripts)
                if (IsLive(mb)) Call(mb, "Update", null);
            foreach (MonoBehaviour mb in LiveScripts())
                foreach (Coroutine c in mb.m_coroutines.ToList())
                    if (!c.RanThisFrame && mb.m_coroutines.Contains(c) && !c.Step()) mb.m_coroutines.Remove(c);
            LeanTween.update();
            Input.EndFrame();
        }

        /// <summary>Runs frames of the given delta time until the given seconds have passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += deltaTime) Frame(deltaTime);
        }

        /// <summary>Empties the scene and the engine's state, as loading a new scene and a fresh install would.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_objects.ToList()) Destroy(go);
            LeanTween.reset();
            PlayerPrefs.DeleteAll();
            Time.time = 0;
            Time.frameCount = 0;
            Input.Reset();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            EventSystems.EventSystem.current = null;
            SceneManagement.SceneManager.loadedScenes.Clear();
        }

        static bool IsLive(MonoBehaviour mb) => mb.enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy;

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject root in s_objects.Where(o => o.transform.parent == null && !o.isAsset).ToList())
                foreach (GameObject go in Tree(root)) yield return go;
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform)
                foreach (GameObject g in Tree(child.gameObject)) yield return g;
        }

        static List<MonoBehaviour> LiveScripts() =>
            SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (!mb.m_awoken) { mb.m_awoken = true; Call(mb, "Awake", null); }
            if (mb.enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was != now && go.inScene) Propagate(go, now);
        }

        /// <summary>Wakes or disables the scripts below, leaving out the objects switched off on their own.</summary>
        static void Propagate(GameObject go, bool now)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                if (now) Wake(mb);
                else if (mb.m_awoken && mb.enabled) { mb.StopAllCoroutines(); Call(mb, "OnDisable", null); }
            }
            foreach (Transform child in go.transform)
                if (child.gameObject.m_active) Propagate(child.gameObject, now);
        }

        internal static void Destroy(Object o)
        {
            if (o is GameObject go)
            {
                go.transform.Detach();
                foreach (GameObject g in Tree(go).ToList())
                {
                    g.m_destroyed = true;
                    foreach (Component c in g.m_components) c.m_destroyed = true;
                    s_objects.Remove(g);
                }
            }
            else if (o is Component c)
            {
                c.m_destroyed = true;
                c.gameObject.m_components.Remove(c);
            }
            else if (!ReferenceEquals(o, null)) o.m_destroyed = true;
        }

        /// <summary>Invokes a message method (any visibility, with no argument or with the one given).</summary>
        internal static object Call(object target, string name, object arg)
        {
            Type type = target.GetType();
            if (!s_methods.TryGetValue((type, name), out MethodInfo[] methods))
            {
                var found = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    found.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1));
                s_methods[(type, name)] = methods = found.ToArray();
            }
            MethodInfo method = methods.FirstOrDefault(m => m.GetParameters().Length == 1 && arg != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
                ?? methods.FirstOrDefault(m => m.GetParameters().Length == 0);
            if (method == null) return null;
            try { return method.Invoke(target, method.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        /// <summary>Copies an object with its components and children; references inside the copy point at the copy.</summary>
        internal static GameObject Clone(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = CloneTree(source, null, map);
            foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)).ToList())
                for (Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.DeclaringType.Assembly != typeof(EngineHost).Assembly || !f.Name.StartsWith("m_"))
                            f.SetValue(c, CopyValue(f.GetValue(c), map));
            return copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, isAsset = parent == null };
            go.m_active = parent != null ? source.m_active : false;
            go.transform.CopyFrom(source.transform);
            if (parent != null) go.transform.SetParent(parent, false);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.m_components.Where(c => !(c is Transform)))
            {
                var copy = (Component)c.ShallowCopy();
                if (copy is MonoBehaviour mb) { mb.m_awoken = mb.m_started = false; mb.m_coroutines = new List<Coroutine>(); }
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform) CloneTree(child.gameObject, go.transform, map);
            if (parent == null) go.isAsset = false;
            return go;
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : value;
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value.GetType().IsDefined(typeof(SerializableAttribute), false) && value.GetType().Assembly != typeof(object).Assembly)
            {
                object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
                foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(copy, CopyValue(f.GetValue(value), map));
                return copy;
            }
            return value;
        }
    }
}
