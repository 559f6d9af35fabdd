// Stand-in for the game engine's runtime (UnityEngine): the frame loop, level loading, messages,
// coroutines, input, screen, application and preferences. The host (example/) builds each level in
// code through Engine.levelBuilder, serves the bundles through Engine.bundleServer, runs the frames
// and gives the input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static Action<string> levelBuilder;
        public static Func<string, AssetBundle> bundleServer;

        static List<GameObject> sLive = new List<GameObject>();
        static List<Object> sDoomed = new List<Object>();
        static List<Component> sAwaiting;
        static List<Routine> sRoutines = new List<Routine>();
        static string sNextLevel;
        static GameObject sMouseTarget;
        static int sFrame;
        static Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public string method;
            public float dueTime, rate;
            public int dueFrame;
        }

        // Drops every object, routine and record, and sets time and input back.
        public static void Reset()
        {
            sLive.Clear(); sDoomed.Clear(); sRoutines.Clear();
            sNextLevel = null; sMouseTarget = null;
            Time.time = 0; Time.deltaTime = 0;
            Input.Reset();
            WWW.requests.Clear(); Application.openedURLs.Clear(); GUI.labels.Clear();
        }

        // Builds a level through the host: what it makes is live, and wakes when the level is built.
        public static void Load(string level)
        {
            sAwaiting = new List<Component>();
            levelBuilder(level);
            List<Component> awaiting = sAwaiting;
            sAwaiting = null;
            foreach (Component c in awaiting)
                if (c.mGameObject.mLive && !c.mDestroyed) Call(c, "Awake");
        }

        public static void Frame(float deltaTime)
        {
            sFrame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour b in Behaviours())
                if (!b.mStarted && !b.mDestroyed) { b.mStarted = true; Call(b, "Start"); }
            MouseEvents();
            foreach (MonoBehaviour b in Behaviours())
                if (b.mStarted && !b.mDestroyed) Call(b, "Update");
            foreach (Routine r in sRoutines.ToArray())
                if (!Alive(r.owner)) sRoutines.Remove(r);
                else if (Time.time >= r.dueTime && sFrame >= r.dueFrame) Resume(r);
            GUI.labels.Clear();
            foreach (MonoBehaviour b in Behaviours())
                if (b.mStarted && !b.mDestroyed) Call(b, "OnGUI");
            // Here bodies are stepped once per frame, after OnGUI, by that frame's time. Unity
            // instead steps physics on its fixed timestep, before Update.
            foreach (GameObject go in LiveObjects())
            {
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body && !body.mSleeping) body.Step();
            }
            foreach (Object o in sDoomed.ToArray()) Remove(o);
            sDoomed.Clear();
            Input.EndFrame();
            if (sNextLevel != null)
            {
                string level = sNextLevel;
                sNextLevel = null;
                foreach (GameObject go in LiveObjects())
                    if (!go.transform.parent && !go.mKept) Remove(go);
                Load(level);
            }
        }

        internal static void Register(GameObject go)
        {
            go.mLive = sAwaiting != null;
            if (go.mLive) sLive.Add(go);
        }

        // Makes an object that the host built into a prefab: not live until it is instantiated.
        public static T Prefab<T>(T original) where T : Object
        {
            Object o = original;
            GameObject go = o as GameObject ?? ((Component)o).gameObject;
            foreach (Transform t in go.transform.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.mLive = false;
                sLive.Remove(t.gameObject);
            }
            return original;
        }

        internal static List<GameObject> LiveObjects() { return new List<GameObject>(sLive); }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> all = new List<MonoBehaviour>();
            foreach (GameObject go in LiveObjects())
                foreach (Component c in go.mComponents)
                    if (c is MonoBehaviour) all.Add((MonoBehaviour)c);
            return all;
        }

        static bool Alive(MonoBehaviour b) { return b && b.mGameObject && b.mGameObject.mLive; }

        internal static void Awake(Component c)
        {
            if (!(c is MonoBehaviour) || !c.mGameObject.mLive) return;
            if (sAwaiting != null) sAwaiting.Add(c);
            else Call(c, "Awake");
        }

        // Every method of that name with no parameters, of any access, on the object's behaviours.
        internal static bool SendMessage(GameObject go, string methodName, bool requireReceiver)
        {
            bool received = false;
            foreach (Component c in go.mComponents.ToArray())
                received |= c is MonoBehaviour && Call(c, methodName);
            // This stub writes a plain log line when a required receiver is missing, where Unity
            // logs an error.
            if (!received && requireReceiver) Debug.Log("SendMessage " + methodName + " has no receiver!");
            return received;
        }

        static bool Call(Component c, string methodName)
        {
            MethodInfo m = Find(c.GetType(), methodName);
            if (m == null) return false;
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return true;
        }

        static MethodInfo Find(Type type, string methodName)
        {
            string key = type.FullName + "." + methodName;
            MethodInfo m;
            if (sMethods.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return sMethods[key] = m;
        }

        // The mouse press goes to the topmost GUI texture under the mouse, else to the collider that
        // the main camera sees there; the release goes to the object that had the press.
        static void MouseEvents()
        {
            if (Input.GetMouseButtonDown(0))
            {
                sMouseTarget = null;
                float top = float.MinValue;
                foreach (GameObject go in LiveObjects())
                {
                    GUITexture g = go.GetComponent<GUITexture>();
                    if (g && g.HitTest(Input.mousePosition) && g.transform.position.z >= top)
                    {
                        top = g.transform.position.z;
                        sMouseTarget = go;
                    }
                }
                RaycastHit hit;
                if (!sMouseTarget && Camera.main && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
                    sMouseTarget = hit.collider.gameObject;
                if (sMouseTarget) SendMessage(sMouseTarget, "OnMouseDown", false);
            }
            if (Input.GetMouseButtonUp(0) && sMouseTarget)
                SendMessage(sMouseTarget, "OnMouseUp", false);
        }

        internal static void Destroy(Object o)
        {
            if (!o) return;
            // A Transform is only reported with a plain log line here, where Unity logs this as an
            // error.
            if (o is Transform) Debug.Log("Destroying the transform component is not allowed.");
            else sDoomed.Add(o);
        }

        static void Remove(Object o)
        {
            GameObject go = o as GameObject;
            if (go)
            {
                foreach (Transform t in go.transform.GetComponentsInChildren<Transform>(true))
                {
                    t.gameObject.mDestroyed = true;
                    sLive.Remove(t.gameObject);
                    foreach (Component c in t.gameObject.mComponents) c.mDestroyed = true;
                }
                go.transform.parent = null;
            }
            else if (o is Component)
                ((Component)o).mGameObject.mComponents.Remove((Component)o);
            o.mDestroyed = true;
        }

        // Copies the object's tree with its components; references inside the tree point at the copy.
        internal static Object Instantiate(Object original)
        {
            GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, null, copies);
            foreach (Object o in copies.Values)
                if (o is Component) Remap((Component)o, copies);
            foreach (Component c in copy.transform.GetComponentsInChildren<Component>(true)) Awake(c);
            return copies[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject go = (GameObject)source.Clone();
            go.mComponents = new List<Component>();
            go.mLive = true;
            go.mKept = false;
            sLive.Add(go);
            copies[source] = go;
            foreach (Component c in source.mComponents)
            {
                Component cc = (Component)c.Clone();
                cc.mGameObject = go;
                if (cc is MonoBehaviour) ((MonoBehaviour)cc).mStarted = false;
                go.mComponents.Add(cc);
                copies[c] = cc;
            }
            go.transform.mChildren = new List<Transform>();
            go.transform.mParent = null;
            go.transform.parent = parent;
            foreach (Transform child in source.transform.mChildren) Copy(child.gameObject, go.transform, copies);
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> copies)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.DeclaringType.Assembly != typeof(Engine).Assembly || f.IsPublic)
                    {
                        object value = f.GetValue(c);
                        Object o = value as Object;
                        Object[] array = value as Object[];
                        if (o != null && copies.ContainsKey(o)) f.SetValue(c, copies[o]);
                        else if (array != null)
                        {
                            Array fresh = (Array)array.Clone();
                            for (int i = 0; i < array.Length; i++)
                                if (array[i] != null && copies.ContainsKey(array[i])) fresh.SetValue(copies[array[i]], i);
                            f.SetValue(c, fresh);
                        }
                    }
                }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine r = new Routine { owner = owner, steps = steps };
            sRoutines.Add(r);
            Resume(r);
        }

        internal static void InvokeRepeating(MonoBehaviour owner, string methodName, float time, float repeatRate)
        {
            sRoutines.Add(new Routine { owner = owner, method = methodName, dueTime = Time.time + time, rate = repeatRate });
        }

        // WaitForSeconds resumes after that much game time; anything else (a WWW is done at once)
        // at the next frame.
        static void Resume(Routine r)
        {
            if (r.method != null)
            {
                Call(r.owner, r.method);
                r.dueTime += r.rate;
                return;
            }
            if (!r.steps.MoveNext()) { sRoutines.Remove(r); return; }
            WaitForSeconds wait = r.steps.Current as WaitForSeconds;
            r.dueTime = Time.time + (wait != null ? wait.mSeconds : 0);
            r.dueFrame = sFrame + 1;
        }

        internal static void LoadLevel(string name) { sNextLevel = name; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        /// <summary>
        /// This writes to the console, where Unity writes to its player or editor log.
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public enum TouchPhase { Began, Moved, Ended }
    public enum DeviceOrientation { Unknown, LandscapeLeft, LandscapeRight }
    public enum ScreenOrientation { Unknown, LandscapeLeft, LandscapeRight }
    public enum RuntimePlatform { WindowsPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    // Set by the host: the mouse, the touches and the device's orientation.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static DeviceOrientation deviceOrientation;
        /// <summary>
        /// Here touches is a writable field that the host fills in, where in Unity it is a
        /// read-only property reporting the device's touches.
        /// </summary>
        public static Touch[] touches = new Touch[0];
        static bool sHeld, sDown, sUp;

        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        /// <summary>
        /// The button argument is ignored here, so every button number reads the one simulated
        /// button. In Unity, 0, 1 and 2 are the left, right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return sHeld; }
        public static bool GetMouseButtonDown(int button) { return sDown; }
        public static bool GetMouseButtonUp(int button) { return sUp; }

        // A press or release counts as Down or Up in the next frame alone.
        public static void SetMouse(Vector3 position, bool held)
        {
            mousePosition = position;
            sDown |= held && !sHeld;
            sUp |= !held && sHeld;
            sHeld = held;
        }

        internal static void EndFrame() { sDown = sUp = false; }
        internal static void Reset() { sHeld = sDown = sUp = false; touches = new Touch[0]; mousePosition = Vector3.zero; deviceOrientation = DeviceOrientation.Unknown; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1024 by 768 unless the host changes it, where Unity reports the
        /// actual screen or window size.
        /// </summary>
        public static int width = 1024;
        public static int height = 768;
        public static ScreenOrientation orientation;
    }

    public static class Application
    {
        /// <summary>
        /// The platform is a plain field that the host can set, where Unity's is a read-only
        /// property of the running player.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
        public static string absoluteURL = "";

        // The stand-in's browser: every address opened, in order.
        public static List<string> openedURLs = new List<string>();

        public static bool isWebPlayer { get { return platform == RuntimePlatform.WindowsWebPlayer; } }
        public static bool isEditor { get { return platform == RuntimePlatform.WindowsEditor; } }

        public static void LoadLevel(string name) { Engine.LoadLevel(name); }
        public static void OpenURL(string url) { openedURLs.Add(url); }
    }

    // Kept in memory for as long as the program runs.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> sInts = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) { int v; return sInts.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { sInts[key] = value; }
        public static void DeleteAll() { sInts.Clear(); }
    }
}
