// Stand-in for the Unity engine's objects, components and life cycle, run by Host (the engine's frame loop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal virtual bool dead { get { return false; } }

        /// <summary>A destroyed object compares equal to null and reads as false, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.dead, bn = b is null || b.dead;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }

        /// <summary>Makes a copy of a prefab that Resources.Load gave; its Awake runs at once.</summary>
        public static Object Instantiate(Object original) { return Host.Instantiate(original.name); }

        /// <summary>
        /// Unity's Destroy on a component removes just that component and keeps its GameObject.
        /// Here a component passed in queues its whole GameObject, children included, for
        /// destruction at the end of the frame.
        /// </summary>
        public static void Destroy(Object o) { Host.destroyQueue.Add(GameObjectOf(o)); }
        /// <summary>
        /// As with Destroy, a component passed here takes its whole GameObject with it, unlike
        /// Unity, which removes only that component.
        /// </summary>
        public static void DestroyImmediate(Object o) { Host.DestroyNow(GameObjectOf(o)); }
        public static void DontDestroyOnLoad(Object o) { GameObjectOf(o).transform.root.gameObject.keep = true; }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject g in Host.objects.ToArray())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is T t) return t;
            return null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject g in Host.objects.ToArray())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (type.IsInstanceOfType(c)) found.Add(c);
            Array a = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
            return (Object[])a;
        }

        static GameObject GameObjectOf(Object o) { return o as GameObject ?? ((Component)o).gameObject; }

        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Unity's ToString adds the type in brackets after the name; this stub gives the bare
        /// name.
        /// </summary>
        public override string ToString() { return name; }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();
        internal bool activeSelfValue = true, destroyed, keep;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Host.objects.Add(this);
            if (Host.building > 0) Host.pending.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get { return activeSelfValue && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }
        internal override bool dead { get { return destroyed; } }

        /// <summary>Switching a body off stops it, as the physics engine drops and remakes it.</summary>
        public void SetActive(bool value)
        {
            Rigidbody body = GetComponent<Rigidbody>();
            if (!value && body != null) body.velocity = body.angularVelocity = Vector3.zero;
            activeSelfValue = value;
            if (Host.building == 0) Host.SyncTree(transform);
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components) if (c is T t) return t;
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            if (Host.building > 0) { if (!Host.pending.Contains(this)) Host.pending.Add(this); }
            else Host.Sync(this);
            return c;
        }

        /// <summary>Calls the named method on every component of this object that has it.</summary>
        public void SendMessage(string method, object value = null)
        {
            // Unity's SendMessage by default requires a receiver and logs an error when no
            // component has the method; here a missing method is skipped without a word.
            foreach (Component c in components.ToArray()) Host.Call(c, method, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        internal override bool dead { get { return gameObject.destroyed; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

        /// <summary>This object first, then its active children depth first.</summary>
        public T[] GetComponentsInChildren<T>() where T : class
        {
            var list = new List<T>();
            Collect(transform, list);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, List<T> list) where T : class
        {
            if (!t.gameObject.activeInHierarchy) return;
            foreach (Component c in t.gameObject.components) if (c is T x) list.Add(x);
            foreach (Transform child in t.children) Collect(child, list);
        }
    }

    /// <summary>A component that can be switched on and off; the engine sends it Unity's messages.</summary>
    public class Behaviour : Component
    {
        bool enabledValue = true;
        internal bool awoken, started, running;

        public bool enabled
        {
            get { return enabledValue; }
            set { enabledValue = value; if (Host.building == 0) Host.Sync(gameObject); }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Unlike Unity, this gives back no Coroutine, and only WaitForSeconds is treated as a
        /// wait. Any other yielded value, a nested IEnumerator or another yield instruction
        /// included, just resumes the routine in the next frame's coroutine pass.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) { Host.StartRoutine(this, routine); }

        /// <summary>Calls the named method, private ones too, after delay seconds of scaled time.</summary>
        public void Invoke(string method, float delay) { Host.invokes.Add(new Host.Routine { owner = this, method = method, wakeAt = Time.time + delay }); }

        public static void print(object message) { Debug.Log(message); }
    }

    /// <summary>
    /// The engine's part: builds scenes and prefabs, runs frames in Unity's order (Start, FixedUpdate
    /// per fixed step of scaled time, Update, Invoke, coroutines, then a scene load and destruction
    /// at the end of the frame), and delivers the player's input and contacts.
    /// </summary>
    public static class Host
    {
        internal class Routine { public MonoBehaviour owner; public IEnumerator steps; public string method; public float wakeAt; }

        internal static List<GameObject> objects = new List<GameObject>(), pending = new List<GameObject>(), destroyQueue = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>(), invokes = new List<Routine>();
        internal static int building, loadRequest = -1, loadedLevel = -1;
        static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        public static float fixedStep = 0.02f;
        static float fixedTime;

        public static void RegisterScene(int buildIndex, Action build) { scenes[buildIndex] = build; }
        public static void RegisterPrefab(string name, Func<GameObject> build) { prefabs[name] = build; }
        internal static bool HasPrefab(string name) { return prefabs.ContainsKey(name); }

        /// <summary>Loads a scene at once, as the engine does when the program starts.</summary>
        public static void LoadScene(int buildIndex) { loadRequest = buildIndex; EndFrame(); }

        /// <summary>Clears every object, routine, setting and input, as a fresh start of the program.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) DestroyNow(g);
            routines.Clear(); invokes.Clear(); destroyQueue.Clear(); pending.Clear();
            loadRequest = loadedLevel = -1; building = 0; fixedTime = 0;
            Time.time = 0; Time.timeScale = 1; Time.deltaTime = Time.unscaledDeltaTime = 0;
            Input.keys.Clear(); Input.axes.Clear(); Input.acceleration = Vector3.zero;
            PlayerPrefs.values.Clear();
            AudioListener.pause = false; AudioListener.volume = 1; RenderSettings.fog = true;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject g in objects) if (g.name == name && g.activeInHierarchy) return g;
            // Unity's GameObject.Find returns only active objects; this stub falls back to an
            // inactive object with the name when no active one matches.
            foreach (GameObject g in objects) if (g.name == name) return g;
            return null;
        }

        public static List<GameObject> All() { return new List<GameObject>(objects); }

        internal static GameObject Instantiate(string prefab)
        {
            GameObject made = null;
            Build(() => made = prefabs[prefab]());
            return made;
        }

        /// <summary>Objects made inside build wake together afterwards, so they find each other in Awake.</summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); } finally { building--; }
            if (building > 0) return;
            List<GameObject> made = pending;
            pending = new List<GameObject>();
            foreach (GameObject g in made) Sync(g);
        }

        internal static void SyncTree(Transform t)
        {
            Sync(t.gameObject);
            foreach (Transform child in t.children.ToArray()) SyncTree(child);
        }

        /// <summary>Brings each behaviour's Awake, OnEnable and OnDisable in line with its object's state.</summary>
        internal static void Sync(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (!(c is Behaviour b)) continue;
                if (g.activeInHierarchy && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
                bool run = g.activeInHierarchy && b.enabled;
                if (run == b.running) continue;
                b.running = run;
                Call(b, run ? "OnEnable" : "OnDisable");
            }
        }

        internal static void Call(Component c, string method, object arg = null)
        {
            string key = c.GetType().FullName + "." + method;
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
        }

        internal static void DestroyNow(GameObject g)
        {
            if (g.destroyed) return;
            foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
            g.destroyed = true;
            // Unity also calls OnDestroy on each destroyed behaviour. This stub only sends
            // OnDisable to those that were running, so OnDestroy never runs.
            Sync(g);
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            objects.Remove(g);
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator steps)
        {
            var r = new Routine { owner = owner, steps = steps };
            if (Advance(r)) routines.Add(r);
        }

        static bool Advance(Routine r)
        {
            if (!r.steps.MoveNext()) return false;
            if (r.steps.Current is WaitForSeconds w) r.wakeAt = Time.time + w.seconds;
            return true;
        }

        static IEnumerable<Behaviour> Running()
        {
            foreach (GameObject g in objects.ToArray())
                foreach (Component c in g.components.ToArray())
                    if (c is Behaviour b && b.running && !g.destroyed) yield return b;
        }

        /// <summary>Runs one frame of dt seconds of real time.</summary>
        public static void Step(float dt)
        {
            Time.unscaledDeltaTime = dt;
            float scaled = dt * Time.timeScale;
            StartPending();

            fixedTime += scaled;
            while (fixedTime >= fixedStep)
            {
                fixedTime -= fixedStep;
                Time.deltaTime = fixedStep;
                foreach (Behaviour b in Running()) if (b.running) Call(b, "FixedUpdate");
                foreach (GameObject g in objects.ToArray())
                    if (g.activeInHierarchy) g.GetComponent<Rigidbody>()?.Integrate(fixedStep);
            }

            Time.deltaTime = scaled;
            Time.time += scaled;
            // Unity calls LateUpdate after all the Updates of a frame; this stub never calls it.
            foreach (Behaviour b in Running()) if (b.running && b.started) Call(b, "Update");

            foreach (Routine r in invokes.ToArray())
                if (Time.time >= r.wakeAt) { invokes.Remove(r); if (r.owner != null) Call(r.owner, r.method); }

            foreach (Routine r in routines.ToArray())
            {
                if (r.owner == null || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (Time.time >= r.wakeAt && !Advance(r)) routines.Remove(r);
            }
            Input.keys.Clear();
            EndFrame();
        }

        static void StartPending()
        {
            foreach (Behaviour b in Running())
                if (!b.started && b.running) { b.started = true; Call(b, "Start"); }
        }

        /// <summary>Runs frames of fixed length for the given seconds of real time.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += fixedStep) Step(fixedStep);
        }

        static void EndFrame()
        {
            if (loadRequest >= 0)
            {
                int index = loadRequest;
                loadRequest = -1;
                foreach (GameObject g in objects.ToArray())
                    if (g.transform.parent is null && !g.keep) DestroyNow(g);
                loadedLevel = index;
                Build(scenes[index]);
            }
            foreach (GameObject g in destroyQueue.ToArray()) DestroyNow(g);
            destroyQueue.Clear();
        }

        /// <summary>A key pressed and released in the next frame ("escape", "f12").</summary>
        public static void Key(string name) { Input.keys.Add(name.ToLowerInvariant()); }
        public static void Axis(string name, float value) { Input.axes[name] = value; }

        public static void PointerDown(GameObject g) { Pointer(g, "OnPointerDown"); }
        public static void PointerUp(GameObject g) { Pointer(g, "OnPointerUp"); }
        //Pointer events come in a frame's Update, after the Start of what was switched on since the last frame
        static void Pointer(GameObject g, string method)
        {
            StartPending();
            foreach (Component c in g.components.ToArray()) Call(c, method, new EventSystems.PointerEventData());
        }

        /// <summary>Tells both objects that they touch (enter) or part (exit), as triggers or as colliding bodies.</summary>
        public static void Contact(GameObject a, GameObject b, bool enter, bool trigger = true)
        {
            string method = (trigger ? "OnTrigger" : "OnCollision") + (enter ? "Enter" : "Exit");
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                object arg = trigger ? (object)other.GetComponent<Collider>() : new Collision();
                foreach (Component c in self.components.ToArray())
                    if (c is Behaviour bh && bh.running) Call(c, method, arg);
            }
        }
    }
}
