// The host's side of the Unity stand-in: it plays Unity's player loop (lifecycle messages found by
// name, coroutines, Invoke, physics steps, input, application messages). The start and the tests
// use it; src does not import this namespace.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityHost
{
    // A button: the scene ties it to the method whose name it bears.
    public sealed class ClickAction : MonoBehaviour
    {
        public Action onClick;
    }

    public static class Engine
    {
        sealed class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public readonly Coroutine handle = new Coroutine();
            public int resumeFrame;
            public float resumeAt;
            public bool endOfFrame;
            public Coroutine waitFor;
        }

        sealed class Pending
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
            public int frame;
        }

        sealed class State
        {
            public bool awoken, started, onEnabled;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Pending> invokes = new List<Pending>();
        static readonly List<(int, Action)> later = new List<(int, Action)>();
        static readonly List<UnityEngine.Object> destroyQueue = new List<UnityEngine.Object>();
        static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<Component, State> states = new Dictionary<Component, State>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;
        static bool quitSent;
        static GameObject clickTarget;
        internal static bool quitRequested;

        public static int Frame { get; private set; }
        public static bool HasQuit { get; private set; }

        // Unscaled seconds since the start.
        internal static float RealTime
        {
            // RealTime is worked out from the frame count and the fixed frame length, not read
            // from a clock, so it moves only as Step runs. With a FrameTime of 0.02, for example,
            // 50 steps read 1.0 however much wall time has passed. Unity's realtimeSinceStartup
            // follows the device clock instead.
            get { return Frame * Time.FrameTime; }
        }

        // Where what the device shows outside the game (and Debug.Log) is written.
        public static Action<string> Output = Console.WriteLine;

        internal static void Print(string line)
        {
            Output(line);
        }

        public static IEnumerable<GameObject> Objects
        {
            get { return objects.Where(o => !o.destroyed); }
        }

        // Builds a scene as Unity loads one: every object first, then Awake and OnEnable.
        public static void Load(Action build)
        {
            loading = true;
            try
            {
                build();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray()) Wake(c);
        }

        // Forgets every object and all time, for a test that builds its own scene.
        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            later.Clear();
            destroyQueue.Clear();
            contacts.Clear();
            states.Clear();
            Frame = 0;
            Time.time = 0f;
            Time.timeScale = 1f;
            quitRequested = quitSent = HasQuit = false;
        }

        #region input and application messages

        public static void Tap()
        {
            Click(null);
        }

        // A touch on the element (or just the screen) and its click, delivered when the touch ends.
        public static void Click(GameObject target)
        {
            Input.mouseDown = true;
            Step();
            Input.mouseUp = true;
            clickTarget = target;
            Step();
        }

        public static void Back()
        {
            Input.escapeUp = true;
            Step();
        }

        public static void SetBackground(bool background)
        {
            Broadcast("OnApplicationPause", background);
        }

        public static void Quit()
        {
            Application.Quit();
            Step();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.FrameTime);
            for (int i = 0; i < frames && !HasQuit; i++) Step();
        }

        #endregion

        #region the player loop

        public static void Step()
        {
            Frame++;
            Time.time += Time.deltaTime;

            foreach (MonoBehaviour mb in Live())
            {
                State s = StateOf(mb);
                if (!s.started && s.awoken)
                {
                    s.started = true;
                    Call(mb, "Start");
                }
            }

            // Physics runs once per frame with the frame's scaled deltaTime, and no FixedUpdate
            // message is ever sent. Unity steps physics on its fixed timestep instead, which can
            // mean several steps or none in a frame, and it calls FixedUpdate before each step.
            if (Time.deltaTime > 0f) StepPhysics(Time.deltaTime);

            foreach ((int frame, Action action) in later.ToArray())
                if (frame <= Frame)
                {
                    later.Remove((frame, action));
                    action();
                }

            if (clickTarget != null)
            {
                GameObject target = clickTarget;
                clickTarget = null;
                if (target.activeInHierarchy)
                    foreach (Component c in target.components.ToArray())
                    {
                        if (c is IPointerClickHandler handler) handler.OnPointerClick(new PointerEventData());
                        if (c is ClickAction button && button.onClick != null) button.onClick();
                    }
            }

            foreach (MonoBehaviour mb in Live()) Call(mb, "Update");

            foreach (Pending p in invokes.ToArray())
            {
                if (p.owner.destroyed) invokes.Remove(p);
                else if (p.frame < Frame && p.at <= Time.time + 0.00001f)
                {
                    invokes.Remove(p);
                    Call(p.owner, p.method);
                }
            }

            foreach (Routine r in routines.ToArray())
                if (!r.endOfFrame && Ready(r)) Advance(r);

            foreach (MonoBehaviour mb in Live()) Call(mb, "LateUpdate");
            foreach (MonoBehaviour mb in Live()) Call(mb, "OnGUI");

            foreach (Routine r in routines.ToArray())
                if (r.endOfFrame && routines.Contains(r))
                {
                    r.endOfFrame = false;
                    Advance(r);
                }

            foreach (UnityEngine.Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();

            Input.mouseDown = Input.mouseUp = Input.escapeUp = false;

            // The first quit request only broadcasts OnApplicationQuit. HasQuit becomes true only
            // when a quit is requested again, either from those handlers or in a later step.
            // Unity's Application.Quit ends the player after sending that message.
            if (quitRequested)
            {
                if (!quitSent)
                {
                    quitSent = true;
                    quitRequested = false;
                    Broadcast("OnApplicationQuit");
                }
                if (quitRequested) HasQuit = true;
            }
        }

        // Enabled behaviours on active objects that have started.
        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour mb && mb.isEnabled && !mb.destroyed) live.Add(mb);
            return live;
        }

        static State StateOf(Component c)
        {
            State s;
            if (!states.TryGetValue(c, out s)) states[c] = s = new State();
            return s;
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, name), out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        static void Call(Component c, string name, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null || c.destroyed) return;
            object[] pass = m.GetParameters().Length == 0 ? new object[0] : args.Length > 0 ? args : new object[] { null };
            try
            {
                m.Invoke(c, pass);
            }
            catch (TargetInvocationException e)
            {
                Print("exception in " + c.GetType().Name + "." + name + ": " + e.InnerException);
            }
        }

        internal static void SendMessage(GameObject go, string method, object[] args)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour) Call(c, method, args);
        }

        internal static void Broadcast(string method, params object[] args)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy) SendMessage(go, method, args);
        }

        #endregion

        #region objects

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static Component Attach(GameObject go, Component c)
        {
            c.owner = go;
            go.components.Add(c);
            if (!loading && go.activeInHierarchy) Wake(c);
            return c;
        }

        static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || c.destroyed) return;
            State s = StateOf(c);
            if (!s.awoken)
            {
                s.awoken = true;
                Call(c, "Awake");
            }
            if (mb.isEnabled && !s.onEnabled && c.gameObject.activeInHierarchy && !c.destroyed)
            {
                s.onEnabled = true;
                Call(c, "OnEnable");
            }
        }

        static void Sleep(Component c, bool deactivated)
        {
            if (!(c is MonoBehaviour mb)) return;
            State s = StateOf(c);
            if (s.onEnabled)
            {
                s.onEnabled = false;
                Call(c, "OnDisable");
            }
            if (deactivated) routines.RemoveAll(r => r.owner == mb);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.active == value) return;
            bool was = go.activeInHierarchy;
            go.active = value;
            if (loading || was == go.activeInHierarchy) return;
            Visit(go, value);
        }

        static void Visit(GameObject go, bool activate)
        {
            foreach (Component c in go.components.ToArray())
                if (activate) Wake(c); else Sleep(c, true);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.active) Visit(child.gameObject, activate);
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.isEnabled == value) return;
            b.isEnabled = value;
            if (loading || b.owner == null || !b.gameObject.activeInHierarchy || !StateOf(b).awoken) return;
            if (value) Wake(b); else Sleep(b, false);
        }

        internal static GameObject Find(string name)
        {
            // Only an active object whose name matches exactly counts here. Unity's
            // GameObject.Find also accepts a '/' path through the hierarchy, which in this stub
            // matches only an object whose whole name is that string.
            return objects.FirstOrDefault(o => !o.destroyed && o.activeInHierarchy && o.name == name);
        }

        internal static Camera MainCamera()
        {
            foreach (GameObject go in objects)
                if (!go.destroyed && go.tag == "MainCamera" && go.activeInHierarchy)
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.isEnabled) return cam;
                }
            return null;
        }

        internal static void Destroy(UnityEngine.Object o)
        {
            if (o is GameObject || o is Component) destroyQueue.Add(o);
            else if (o != null) o.destroyed = true;
        }

        static void DestroyNow(UnityEngine.Object o)
        {
            if (o.destroyed) return;
            if (o is Component c)
            {
                Retire(c);
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject go = (GameObject)o;
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (Component comp in go.components.ToArray()) Retire(comp);
            go.destroyed = true;
            Transform t = go.transform;
            if (t.parentTransform != null) t.parentTransform.children.Remove(t);
            objects.Remove(go);
        }

        static void Retire(Component c)
        {
            Sleep(c, true);
            if (c is MonoBehaviour && StateOf(c).awoken) Call(c, "OnDestroy");
            c.destroyed = true;
        }

        // A copy of the object's hierarchy; references into the original point at the copy.
        internal static UnityEngine.Object Instantiate(UnityEngine.Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<UnityEngine.Object, UnityEngine.Object> map = new Dictionary<UnityEngine.Object, UnityEngine.Object>();
            bool wasLoading = loading;
            loading = true;
            GameObject root;
            try
            {
                root = Clone(source, null, map);
                root.name = source.name + "(Clone)";
                foreach (KeyValuePair<UnityEngine.Object, UnityEngine.Object> pair in map.ToArray())
                    if (pair.Key is Component from && !(from is Transform))
                        CopyFields(from, (Component)pair.Value, map);
                root.transform.localPosition = source.transform.position;
                root.transform.localRotation = source.transform.rotation;
                root.transform.localScale = source.transform.localScale;
            }
            finally
            {
                loading = wasLoading;
            }
            if (!loading && root.active) Visit(root, true);
            return map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
        {
            RectTransform rect = source.transform as RectTransform;
            GameObject copy = rect != null ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.active = source.active;
            Transform t = copy.transform;
            if (rect != null) ((RectTransform)t).sizeDelta = rect.sizeDelta;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            if (parent != null)
            {
                t.parentTransform = parent;
                parent.children.Add(t);
            }
            map[source] = copy;
            map[source.transform] = t;
            foreach (Component c in source.components.Skip(1))
                map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children)
                Clone(child.gameObject, t, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
        {
            bool engine = from.GetType().Assembly == typeof(Engine).Assembly;
            for (Type type = from.GetType(); type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                IEnumerable<FieldInfo> fields = engine
                    ? type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    : JsonUtility.Fields(type).Where(f => f.DeclaringType == type);
                foreach (FieldInfo f in fields)
                    f.SetValue(to, Copy(f.GetValue(from), map));
            }
            if (from is Behaviour behaviour) ((Behaviour)to).isEnabled = behaviour.isEnabled;
        }

        static object Copy(object value, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            UnityEngine.Object mapped;
            if (value is UnityEngine.Object o) return map.TryGetValue(o, out mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), map), i);
                return copy;
            }
            Type type = value.GetType();
            if (value is IList list && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(Copy(item, map));
                return copy;
            }
            if (!type.IsDefined(typeof(SerializableAttribute), false)) return value;
            object clone = Activator.CreateInstance(type, true);
            foreach (FieldInfo f in JsonUtility.Fields(type)) f.SetValue(clone, Copy(f.GetValue(value), map));
            return clone;
        }

        #endregion

        #region coroutines and Invoke

        // What the device answers later (an SDK's callbacks): at the start of a coming frame.
        internal static void Later(Action action)
        {
            later.Add((Frame + 1, action));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Print("error: Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Routine r = new Routine { owner = owner };
            r.stack.Push(routine);
            routines.Add(r);
            Advance(r);
            return r.handle;
        }

        static bool Ready(Routine r)
        {
            if (r.waitFor != null) return r.waitFor.done;
            return Frame >= r.resumeFrame && Time.time + 0.00001f >= r.resumeAt;
        }

        static void Advance(Routine r)
        {
            r.waitFor = null;
            r.resumeAt = 0f;
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Print("exception in coroutine of " + r.owner.GetType().Name + ": " + e);
                    more = false;
                    r.stack.Clear();
                    break;
                }
                if (!routines.Contains(r)) return;
                if (!more)
                {
                    r.stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    r.stack.Push(nested);
                    continue;
                }
                r.resumeFrame = Frame + 1;
                if (current is WaitForSeconds wait) r.resumeAt = Time.time + wait.seconds;
                else if (current is WaitForEndOfFrame) r.endOfFrame = true;
                else if (current is Coroutine other) r.waitFor = other;
                return;
            }
            r.handle.done = true;
            routines.Remove(r);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(new Pending { owner = owner, method = method, at = Time.time + delay, frame = Frame });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(p => p.owner == owner && (method == null || p.method == method));
        }

        #endregion

        #region physics

        internal static List<Collider2D> ActiveColliders()
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (GameObject go in objects)
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Collider2D col && col.isEnabled && !col.destroyed) list.Add(col);
            return list;
        }

        static void StepPhysics(float dt)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                {
                    Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
                    if (rb != null) rb.Step(dt);
                }

            List<Collider2D> colliders = ActiveColliders();
            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == null && rb == null || ra != null && ra == rb) continue;
                    if (Physics2D.Overlap(a, b) && contacts.Add((a, b))) entered.Add((a, b));
                }

            List<(Collider2D, Collider2D)> exited = new List<(Collider2D, Collider2D)>();
            foreach ((Collider2D a, Collider2D b) in contacts.ToArray())
            {
                if (a.destroyed || b.destroyed) contacts.Remove((a, b));
                else if (!colliders.Contains(a) || !colliders.Contains(b) || !Physics2D.Overlap(a, b))
                {
                    contacts.Remove((a, b));
                    exited.Add((a, b));
                }
            }

            // Only enter and exit messages are delivered. Unity also sends OnTriggerStay2D on each
            // step that two colliders stay in contact, and this loop never sends it.
            foreach ((Collider2D a, Collider2D b) in entered) Trigger("OnTriggerEnter2D", a, b);
            foreach ((Collider2D a, Collider2D b) in exited) Trigger("OnTriggerExit2D", a, b);
        }

        static void Trigger(string message, Collider2D a, Collider2D b)
        {
            Deliver(message, a, b);
            Deliver(message, b, a);
        }

        static void Deliver(string message, Collider2D to, Collider2D other)
        {
            if (to.destroyed) return;
            SendMessage(to.gameObject, message, new object[] { other });
            Rigidbody2D rb = to.attachedRigidbody;
            if (rb != null && rb.gameObject != to.gameObject) SendMessage(rb.gameObject, message, new object[] { other });
        }

        #endregion
    }
}
