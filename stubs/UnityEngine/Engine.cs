// Stand-in for the Unity engine's player loop (host side, not a Unity API): holds the scene's
// GameObjects and runs one frame per Step(): FixedUpdate at the fixed step, Start, the billing
// stand-in's answers, Update, coroutines after `yield return null`/WaitForSeconds, Invoke timers,
// LateUpdate, OnGUI, coroutines after WaitForEndOfFrame, then deferred destroys and a pending
// scene load.
// Lifecycle methods are found by name, private or inherited, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        // The host builds a scene's start objects when Application.LoadLevel loads it.
        public static Action<string> SceneHook;
        // Every line that Debug and Application print, in order; Errors holds the error lines.
        public static readonly List<string> Output = new List<string>();
        public static readonly List<string> Errors = new List<string>();
        public static bool Echo = true;
        // Build order of the scenes, for Application.loadedLevel and LoadLevel(int).
        public static readonly List<string> SceneNames = new List<string>();

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Timer> invokes = new List<Timer>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static readonly List<AsyncOperation> sceneOperations = new List<AsyncOperation>();
        static string pendingScene;
        static int tick;
        static float fixedTime;

        class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float rate;
            public int frame;
        }

        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            sceneOperations.Clear();
            pendingScene = null;
            fixedTime = 0f;
            SceneHook = null;
            SceneNames.Clear();
            Output.Clear();
            Errors.Clear();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            SystemInfo.Reset();
            AndroidJavaObject.Reset();
            Application.Reset();
            PlayerPrefs.DeleteAll();
            PreviewLabs.PlayerPrefs.Reset();
            Random.Reset();
            AudioListener.volume = 1f;
            Graphics.Reset();
            Gizmos.Reset();
            Resources.Reset();
            LayerMask.Reset();
            Oculus.Platform.IAP.Reset();
            GooglePlayBilling.Reset();
            OVRInput.Reset();
        }

        // Runs one frame of `seconds` real time.
        public static void Step(float seconds = FrameTime)
        {
            Time.Advance(seconds);
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedTime -= Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                ResumeWaiting(Coroutine.Wait.FixedUpdate, ++tick);
            }
            // Start runs after this frame's FixedUpdate calls, and those calls skip behaviours
            // that have not started, so a new behaviour gets no FixedUpdate in its first frame;
            // Unity calls Start before the physics steps.
            foreach (Behaviour b in ActiveBehaviours())
            {
                if (!b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    Call(b, "Start", null, true);
                }
            }
            SendMouseEvents();
            GooglePlayBilling.SendAnswers();
            CallAll("Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.finished || co.waitFrame >= Time.frameCount)
                    continue;
                if (co.wait == Coroutine.Wait.NextFrame
                    || (co.wait == Coroutine.Wait.Seconds && Time.time >= co.waitTime)
                    || (co.wait == Coroutine.Wait.Until && co.until()))
                    Advance(co);
            }
            foreach (Timer t in invokes.ToArray())
            {
                if (t.frame >= Time.frameCount || Time.time < t.time || !invokes.Contains(t))
                    continue;
                if (t.rate > 0f)
                {
                    t.time += t.rate;
                    t.frame = Time.frameCount;
                }
                else
                    invokes.Remove(t);
                CallByName(t.owner, t.method, null, true);
            }
            CallAll("LateUpdate");
            Graphics.Reset();
            // OnGUI is called once per frame here; Unity calls it once per GUI event, so at least
            // once for layout and once for repaint.
            CallAll("OnGUI");
            ResumeWaiting(Coroutine.Wait.EndOfFrame, ++tick);
            // Queued destroys are carried out here, after LateUpdate and OnGUI; Unity's Destroy
            // takes effect after the Update loop and before rendering.
            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
            {
                if (Time.time >= d.Value)
                {
                    destroys.Remove(d);
                    DestroyNow(d.Key);
                }
            }
            if (pendingScene != null)
                LoadScene();
            Input.EndFrame();
        }

        // Runs frames until `seconds` of real time have passed.
        public static void Run(float seconds)
        {
            for (float t = 0f; t < seconds - 1e-4f; t += FrameTime)
                Step();
        }

        // Host input: a tap (press, a frame, release, a frame) at a point in GUI coordinates
        // (origin at the top left, as the menus' screen rects).
        public static void Tap(float x, float y)
        {
            MouseAt(x, y);
            PressKey(KeyCode.Mouse0);
        }

        // Host input: a swipe in GUI coordinates: press at (x, y), hold 0.1 s, move to (toX, toY)
        // over ten frames, release, a frame.
        public static void Swipe(float x, float y, float toX, float toY)
        {
            MouseAt(x, y);
            Input.SetKey(KeyCode.Mouse0, true);
            Run(0.1f);
            for (int i = 1; i <= 10; i++)
            {
                MouseAt(x + (toX - x) * i / 10f, y + (toY - y) * i / 10f);
                Step();
            }
            Input.SetKey(KeyCode.Mouse0, false);
            Step();
        }

        // The mouse at a point in GUI coordinates (Unity's mouse has its origin at the bottom left).
        static void MouseAt(float x, float y)
        {
            Input.SetMousePosition(new Vector3(x, Screen.height - y, 0f));
        }

        // Host input: a key held for one frame, then released for one frame.
        public static void PressKey(KeyCode key)
        {
            Input.SetKey(key, true);
            Step();
            Input.SetKey(key, false);
            Step();
        }

        // The editor's gizmo pass: OnDrawGizmos on every active behaviour, drawn into Gizmos.
        public static void DrawGizmos()
        {
            Gizmos.Reset();
            foreach (Behaviour b in ActiveBehaviours())
            {
                if (b.enabled && !b.destroyed)
                    Call(b, "OnDrawGizmos", null, false);
            }
        }

        public static void Print(string line)
        {
            Output.Add(line);
            if (Echo)
                Console.WriteLine(line);
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            objects.Remove(go);
        }

        internal static GameObject[] SceneObjects()
        {
            return objects.ToArray();
        }

        static IEnumerable<Behaviour> ActiveBehaviours()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Behaviour && c.awoken)
                        yield return (Behaviour)c;
                }
            }
        }

        // Unity's OnMouseDown: a left press over a collider, seen through the main camera.
        static void SendMouseEvents()
        {
            Camera camera = Camera.main;
            RaycastHit hit;
            // Only OnMouseDown is sent, and only on a left press; Unity also sends OnMouseUp,
            // OnMouseDrag, OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseUpAsButton.
            if (Input.GetMouseButtonDown(0) && camera != null && Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, camera.farClipPlane))
                hit.collider.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
        }

        static void CallAll(string method)
        {
            foreach (Behaviour b in ActiveBehaviours())
            {
                if (b.started && b.isActiveAndEnabled && !b.destroyed)
                    Call(b, method, null, false);
            }
        }

        // ---- lifecycle ----

        internal static void Awaken(Component c)
        {
            if (!(c is Behaviour) || c.destroyed)
                return;
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake", null, false);
            }
            if (!c.enableCalled && ((Behaviour)c).isActiveAndEnabled && !c.destroyed)
            {
                c.enableCalled = true;
                Call(c, "OnEnable", null, false);
            }
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy || go.isAsset)
                return;
            foreach (Component c in go.components.ToArray())
                Awaken(c);
            foreach (Transform child in go.transform.children.ToArray())
                Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                Disable(c);
            foreach (Transform child in go.transform.children.ToArray())
                Deactivate(child.gameObject);
        }

        static void Disable(Component c)
        {
            if (c.enableCalled)
            {
                c.enableCalled = false;
                Call(c, "OnDisable", null, false);
            }
            if (c is MonoBehaviour)
                StopCoroutines((MonoBehaviour)c, co => true);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.awoken || b.gameObject == null || !b.gameObject.activeInHierarchy)
                return;
            if (b.enabled && !b.enableCalled)
            {
                b.enableCalled = true;
                Call(b, "OnEnable", null, false);
            }
            else if (!b.enabled && b.enableCalled)
            {
                b.enableCalled = false;
                Call(b, "OnDisable", null, false);
            }
        }

        internal static void DestroyLater(Object obj, float t)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            GameObject go = obj as GameObject;
            // A Transform passed here destroys its whole GameObject; Unity refuses to destroy a
            // Transform component and logs an error instead.
            Component component = obj as Component;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray())
                    DestroyComponent(c);
                go.destroyed = true;
                go.transform.SetParent(null, false);
                objects.Remove(go);
            }
            else if (component is Transform)
                DestroyNow(component.gameObject);
            else if (component != null)
            {
                DestroyComponent(component);
                component.gameObject.components.Remove(component);
            }
            else
                obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            Disable(c);
            if (c.awoken)
                Call(c, "OnDestroy", null, false);
            c.destroyed = true;
            invokes.RemoveAll(t => t.owner == (object)c);
        }

        // ---- scenes ----

        internal static void RequestScene(string name, AsyncOperation op)
        {
            pendingScene = name;
            if (op != null)
                sceneOperations.Add(op);
        }

        static void LoadScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.keepOnLoad)
                    DestroyNow(go);
            }
            if (!SceneNames.Contains(name))
                SceneNames.Add(name);
            Application.loadedLevelName = name;
            Application.loadedLevel = SceneNames.IndexOf(name);
            Print("[scene] " + name);
            SceneHook?.Invoke(name);
            foreach (Behaviour b in ActiveBehaviours())
            {
                if (b is MonoBehaviour && !b.destroyed)
                    CallByName((MonoBehaviour)b, "OnLevelWasLoaded", Application.loadedLevel, false);
            }
            foreach (AsyncOperation op in sceneOperations)
                op.done = true;
            sceneOperations.Clear();
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
                return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, methodName);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner == (object)owner && match(co))
                {
                    co.finished = true;
                    coroutines.Remove(co);
                }
            }
        }

        static void ResumeWaiting(Coroutine.Wait wait, int phase)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.finished && co.wait == wait && co.waitTick < phase)
                    Advance(co);
            }
        }

        static void Advance(Coroutine co)
        {
            while (!co.finished)
            {
                object current;
                try
                {
                    if (!co.routine.MoveNext())
                    {
                        Finish(co);
                        return;
                    }
                    current = co.routine.Current;
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.finished)
                    return;
                co.waitFrame = Time.frameCount;
                co.waitTick = ++tick;
                if (current is IEnumerator)
                    current = StartCoroutine(co.owner, (IEnumerator)current, null);
                if (current is Coroutine)
                {
                    if (((Coroutine)current).finished)
                        continue;
                    co.wait = Coroutine.Wait.Child;
                    co.child = (Coroutine)current;
                }
                else if (current is WaitForSeconds)
                {
                    co.wait = Coroutine.Wait.Seconds;
                    co.waitTime = Time.time + ((WaitForSeconds)current).seconds;
                }
                else if (current is WaitForEndOfFrame)
                    co.wait = Coroutine.Wait.EndOfFrame;
                else if (current is WaitForFixedUpdate)
                    co.wait = Coroutine.Wait.FixedUpdate;
                else if (current is AsyncOperation)
                {
                    AsyncOperation op = (AsyncOperation)current;
                    co.wait = Coroutine.Wait.Until;
                    co.until = () => op.isDone;
                }
                else if (current is WWW)
                {
                    WWW www = (WWW)current;
                    co.wait = Coroutine.Wait.Until;
                    co.until = () => www.isDone;
                }
                else
                    co.wait = Coroutine.Wait.NextFrame;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.finished = true;
            coroutines.Remove(co);
            foreach (Coroutine parent in coroutines.ToArray())
            {
                if (!parent.finished && parent.wait == Coroutine.Wait.Child && parent.child == co)
                    Advance(parent);
            }
        }

        // ---- invokes ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new Timer { owner = owner, method = method, time = Time.time + time, rate = rate, frame = Time.frameCount });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(t => t.owner == (object)owner && (method == null || t.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Exists(t => t.owner == (object)owner && (method == null || t.method == method));
        }

        // ---- calls by name ----

        // The method Unity would call for a message: with a value, the one-parameter form that takes
        // it, else the parameterless one; the most derived declaration first.
        static MethodInfo FindMethod(Type type, string name, object arg)
        {
            string key = type.AssemblyQualifiedName + ":" + name + ":" + (arg == null ? "" : arg.GetType().FullName);
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found))
                return found;
            var candidates = new List<MethodInfo>();
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name)
                        candidates.Add(m);
                }
            }
            MethodInfo noArg = candidates.Find(m => m.GetParameters().Length == 0);
            MethodInfo withArg = candidates.Find(m =>
            {
                ParameterInfo[] ps = m.GetParameters();
                return ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg));
            });
            found = arg != null ? (withArg ?? noArg) : (noArg ?? withArg);
            methodCache[key] = found;
            return found;
        }

        static object Call(Component target, string name, object arg, bool startRoutine)
        {
            MethodInfo m = FindMethod(target.GetType(), name, arg);
            if (m == null)
                return null;
            object result = null;
            try
            {
                result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            if (startRoutine && result is IEnumerator && target is MonoBehaviour)
                StartCoroutine((MonoBehaviour)target, (IEnumerator)result, name);
            return m;
        }

        internal static bool CallByName(MonoBehaviour target, string name, object arg, bool startRoutine)
        {
            return Call(target, name, arg, startRoutine) != null;
        }

        internal static IEnumerator CallForRoutine(MonoBehaviour target, string name, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name, arg);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + name + "' couldn't be started!");
                return null;
            }
            return (IEnumerator)m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
        }
    }
}
