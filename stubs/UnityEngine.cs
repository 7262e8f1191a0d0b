// Stand-in for the Unity engine (UnityEngine: objects, components, the frame loop, coroutines and time), not Unity.
// It runs the game's scripts outside the editor: lifecycle methods are called by name, as Unity calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;
        public virtual string name { get => objectName; set => objectName = value; }

        static bool Alive(Object o) => (object)o != null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;
        internal Object Copy() => (Object)MemberwiseClone();

        public static void Destroy(Object obj, float t = 0f) => EngineLoop.destroyQueue.Add((obj, Time.time + t));
        public static T[] FindObjectsOfType<T>() where T : Component =>
            EngineLoop.components.OfType<T>().Where(c => c.gameObject.activeInHierarchy && c.gameObject.InLoop).ToArray();
        public static T Instantiate<T>(T original) where T : Object => EngineLoop.Instantiate(original, null, Quaternion.identity);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => EngineLoop.Instantiate(original, position, rotation);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        /// <summary>Stand-in only: the host marks a prefab, which stays out of the frame loop.</summary>
        public bool isPrefab;
        public int layer;
        public Transform transform { get; internal set; }

        public GameObject(string name = "GameObject", params Type[] components) : this(name, false)
        {
            AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type type in components)
                if (type != typeof(RectTransform)) AddComponent(type);
        }
        internal GameObject(string name, bool bare)
        {
            this.name = name;
            EngineLoop.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        internal bool InLoop => !transform.root.gameObject.isPrefab;

        /// <summary>
        /// No OnDisable is called when an object is turned off in this stub. Unity calls OnDisable
        /// on the enabled components of the object and of its active children.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) EngineLoop.Enable(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type requiredType in required.types)
                    if (!requiredType.IsAbstract && GetComponent(requiredType) is null) AddComponent(requiredType);
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            if (component is Transform t) transform = t;
            components.Add(component);
            EngineLoop.components.Add(component);
            if (EngineLoop.deferred == 0 && InLoop && activeInHierarchy) EngineLoop.Wake(component);
            return component;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            if (!includeInactive && !activeInHierarchy) return found.ToArray();
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children)
                found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            return found.ToArray();
        }

        /// <summary>
        /// Only the whole name is matched here. In Unity, a name that contains a slash is read as a
        /// path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => EngineLoop.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy && g.InLoop);
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public bool enabled = true;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            EngineLoop.coroutines.Add(coroutine);
            EngineLoop.Advance(coroutine);
            return coroutine;
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)EngineLoop.Find(GetType(), methodName).Invoke(this, null));
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopAllCoroutines() => EngineLoop.coroutines.ForEach(c => c.done |= c.owner == this);
        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction
    {
        internal virtual Func<bool> Until() => null;
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal Func<bool> wait;
        internal bool done;
        internal int frame;
        internal override Func<bool> Until() => () => done;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
        internal override Func<bool> Until() { double end = Time.now + seconds - 1e-6; return () => Time.now >= end; }
    }
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
        internal override Func<bool> Until() { double end = Time.realNow + seconds - 1e-6; return () => Time.realNow >= end; }
    }
    public sealed class WaitUntil : YieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        internal override Func<bool> Until() => predicate;
    }

    public static class Time
    {
        internal const float frame = 1f / 60f;
        internal static double now, realNow;
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time => (float)now;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = frame;
            deltaTime = frame * timeScale;
            now += deltaTime;
            realNow += frame;
        }
    }

    /// <summary>Stand-in only: the player loop that Unity runs. The host calls Step once a frame.</summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        internal static int deferred;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Step()
        {
            Time.Advance();
            foreach (Component c in components.ToArray())
                if (Runs(c) && !c.started) { c.started = true; Call(c, "Start"); }
            // Every frame is exactly 1/60 s here, and FixedUpdate runs once per frame. In Unity
            // the frame time varies, and FixedUpdate runs on its own fixed timestep, zero or more
            // times per frame.
            Each("FixedUpdate");
            foreach (Rigidbody body in components.OfType<Rigidbody>().Where(Runs).ToArray())
                if (!body.isKinematic) body.transform.position += body.linearVelocity * Time.deltaTime;
            Each("Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (c.frame != Time.frameCount && (c.wait == null || c.wait())) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
            DG.Tweening.Tween.StepAll(Time.deltaTime);
            Each("LateUpdate");
            for (int i = 0; i < destroyQueue.Count; i++)
                if (destroyQueue[i].at <= Time.time) { Object obj = destroyQueue[i].obj; destroyQueue.RemoveAt(i--); Remove(obj); }
            SceneManager.EndOfFrame();
        }

        /// <summary>Runs the game for the given seconds of frames.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.frame); i++) Step();
        }

        static bool Runs(Component c) => c.awoken && !c.destroyed && c.enabled && c.gameObject.activeInHierarchy;
        static void Each(string method)
        {
            foreach (Component c in components.ToArray())
                if (Runs(c) && c.started) Call(c, method);
        }

        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo method)) return method;
            for (Type t = type; t != null && method == null; t = t.BaseType)
                method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = method;
        }

        static void Call(Component c, string name)
        {
            MethodInfo method = Find(c.GetType(), name);
            if (method == null) return;
            try { method.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Advance(Coroutine c)
        {
            c.frame = Time.frameCount;
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
                // Anything yielded that is not a YieldInstruction, including null and another
                // IEnumerator, resumes on the next frame here. Unity runs a yielded IEnumerator as
                // a nested coroutine and waits for it to finish.
                c.wait = (c.routine.Current as YieldInstruction)?.Until();
            }
            catch (Exception e) { c.done = true; Debug.LogException(e); }
        }

        internal static void Wake(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if (c.enabled && !c.destroyed) Call(c, "OnEnable");
        }

        internal static void Enable(GameObject g)
        {
            if (deferred > 0 || !g.InLoop || !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray()) Wake(c);
            foreach (Transform child in g.transform.children.ToArray()) Enable(child.gameObject);
        }

        internal static void Remove(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToArray()) Remove(child.gameObject);
                foreach (Component c in g.components.ToArray()) Remove(c);
                g.transform.parent?.children.Remove(g.transform);
                objects.Remove(g);
            }
            else if (obj is Component c)
            {
                // Only OnDestroy is called here. Unity first calls OnDisable on a component that
                // is enabled and active.
                if (c.awoken) Call(c, "OnDestroy");
                components.Remove(c);
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        internal static void Build(Action build)
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent is null).ToArray()) Remove(g);
            coroutines.Clear();
            destroyQueue.Clear();
            deferred++;
            try { build(); }
            finally { deferred--; }
            foreach (Component c in components.ToArray())
                if (c.gameObject.InLoop && c.gameObject.activeInHierarchy && !c.awoken) Wake(c);
        }

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            deferred++;
            GameObject copy;
            try { copy = Clone(source, null, map); }
            finally { deferred--; }
            if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation; }
            Enable(copy);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, true) { layer = source.layer, active = source.active };
            map[source] = copy;
            foreach (Component c in source.components)
            {
                // MemberwiseClone copies fields as they are, so a field that refers to another
                // object in the copied hierarchy still points to the original. Unity points such
                // references at the matching clones.
                var clone = (Component)c.Copy();
                clone.gameObject = copy;
                clone.awoken = clone.started = false;
                if (clone is Transform t) { t.children = new List<Transform>(); t.parentTransform = parent; copy.transform = t; }
                copy.components.Add(clone);
                components.Add(clone);
                map[c] = clone;
            }
            parent?.children.Add(copy.transform);
            foreach (Transform child in source.transform.children) Clone(child.gameObject, copy.transform, map);
            return copy;
        }
    }
}
