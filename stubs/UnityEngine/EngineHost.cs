// Stands in for the Unity engine (part: the player loop, object registry, scene loading) — stand-in only, not Unity API.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static float FrameTime = 1f / 30f;
        public static Action<string> SceneBuilder;
        public static Func<string, Type, Object> ResourceLoader;
        public static Action<string> Output = Console.WriteLine;
        public static bool QuitRequested;

        private static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<Component> Components = new List<Component>();
        private static readonly List<Object> DestroyQueue = new List<Object>();
        private static string PendingScene;
        private static bool InFrame;

        // Adds a new object and its components to the live lists (no messages: Activate sends them).
        internal static void Register(GameObject go)
        {
            if (go.m_IsAsset) return;
            Objects.Add(go);
            Components.AddRange(go.m_Components);
        }

        internal static void RegisterComponent(Component c)
        {
            if (c.m_GameObject.m_IsAsset) return;
            Components.Add(c);
            if (c.m_GameObject.activeInHierarchy) Wake(c);
        }
        internal static List<GameObject> LiveObjects() { return new List<GameObject>(Objects); }
        internal static List<Component> LiveComponents() { return new List<Component>(Components); }

        // Awake (once) and OnEnable for a component whose object is active in the hierarchy.
        private static void Wake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.m_Awoken || mb.m_Destroyed) return;
            mb.m_Awoken = true;
            Messages.Send(mb, "Awake");
            if (mb.enabled && mb.isActiveAndEnabled) Messages.Send(mb, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                if (!mb.m_Awoken) Wake(mb);
                else if (mb.enabled) Messages.Send(mb, "OnEnable");
            }
            foreach (Transform t in go.transform.m_Children.ToArray())
                if (t.m_GameObject.m_ActiveSelf) Activate(t.m_GameObject);
        }

        private static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || !mb.m_Awoken || mb.m_Destroyed) continue;
                mb.StopAll();
                if (mb.enabled) Messages.Send(mb, "OnDisable");
            }
            foreach (Transform t in go.transform.m_Children.ToArray())
                if (t.m_GameObject.m_ActiveSelf) Deactivate(t.m_GameObject);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (!wasActive && now) Activate(go);
            else if (wasActive && !now) Deactivate(go);
        }

        internal static void MarkAsset(GameObject root)
        {
            var list = new List<GameObject>();
            root.transform.CollectSubtree(list);
            foreach (GameObject go in list)
            {
                go.m_IsAsset = true;
                Objects.Remove(go);
                foreach (Component c in go.m_Components) Components.Remove(c);
            }
        }

        /// <summary>Marks a built object as an asset (prefab): no lifecycle, not found, kept across scenes. Build it inactive.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            if (go.transform.parent != null) go.transform.SetParent(null, false);
            MarkAsset(go);
            go.m_ActiveSelf = true;
            return go;
        }

        internal static void QueueDestroy(Object obj) { if (!DestroyQueue.Contains(obj)) DestroyQueue.Add(obj); }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                var list = new List<GameObject>();
                go.transform.CollectSubtree(list);
                if (go.activeInHierarchy) Deactivate(go);
                foreach (GameObject g in list)
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null && mb.m_Awoken && !mb.m_Destroyed) Messages.Send(mb, "OnDestroy");
                    }
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                foreach (GameObject g in list)
                {
                    g.m_Destroyed = true;
                    Objects.Remove(g);
                    foreach (Component c in g.m_Components) { c.m_Destroyed = true; Components.Remove(c); }
                }
            }
            else if (comp != null)
            {
                if (comp is Transform) return;
                MonoBehaviour mb = comp as MonoBehaviour;
                if (mb != null && mb.m_Awoken)
                {
                    mb.StopAll();
                    if (mb.isActiveAndEnabled) Messages.Send(mb, "OnDisable");
                    Messages.Send(mb, "OnDestroy");
                }
                comp.m_Destroyed = true;
                comp.m_GameObject.m_Components.Remove(comp);
                Components.Remove(comp);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        private static void FlushDestroyQueue()
        {
            while (DestroyQueue.Count > 0)
            {
                Object o = DestroyQueue[0];
                DestroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void RequestScene(string name)
        {
            if (InFrame) PendingScene = name;
            else LoadSceneNow(name);
        }

        private static void LoadSceneNow(string name)
        {
            FlushDestroyQueue();
            foreach (GameObject go in LiveObjects())
                if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_DontDestroy) DestroyNow(go);
            SceneManager.s_Active = new Scene(name);
            Output("[scene] " + name);
            if (SceneBuilder != null) SceneBuilder(name);
            SceneManager.RaiseLoaded();
        }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void RunFrame()
        {
            InFrame = true;
            Time.s_FrameCount++;
            Time.s_DeltaTime = FrameTime;
            Time.s_Time += FrameTime;
            Input.BeginFrame();

            // Start before the first Update (also for behaviours that appear during Start).
            bool again = true;
            while (again)
            {
                again = false;
                foreach (Component c in LiveComponents())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_Started || !mb.m_Awoken || !mb.isActiveAndEnabled) continue;
                    mb.m_Started = true;
                    again = true;
                    Messages.Send(mb, "Start");
                }
            }
            foreach (Component c in LiveComponents())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.m_Started && mb.isActiveAndEnabled) Messages.Send(mb, "Update");
            }
            foreach (Component c in LiveComponents())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) mb.StepCoroutines();
            }
            foreach (Component c in LiveComponents())
                if (!c.m_Destroyed && c.m_GameObject.activeInHierarchy) c.EngineTick();
            foreach (Component c in LiveComponents())
            {
                Camera cam = c as Camera;
                if (cam == null || !cam.isActiveAndEnabled) continue;
                RenderTexture screen = new RenderTexture(Screen.width, Screen.height, 24);
                foreach (Component e in cam.m_GameObject.m_Components.ToArray())
                {
                    MonoBehaviour mb = e as MonoBehaviour;
                    if (mb != null && mb.m_Started && mb.isActiveAndEnabled) Messages.RenderImage(mb, screen);
                }
            }

            FlushDestroyQueue();
            if (PendingScene != null)
            {
                string name = PendingScene;
                PendingScene = null;
                LoadSceneNow(name);
                FlushDestroyQueue();
            }
            foreach (Component c in LiveComponents())
                if (!c.m_Destroyed) c.EndOfFrame();
            Event.s_Queue.Clear();
            InFrame = false;
        }

        /// <summary>For tests: destroys every object at once and resets time, input, scene load, quit flag and events.</summary>
        public static void Reset()
        {
            DestroyQueue.Clear();
            foreach (GameObject go in LiveObjects())
                if (!go.m_Destroyed && go.transform.m_Parent == null) DestroyNow(go);
            Objects.Clear();
            Components.Clear();
            DestroyQueue.Clear();
            PendingScene = null;
            InFrame = false;
            QuitRequested = false;
            Time.s_FrameCount = 0;
            Time.s_Time = 0;
            Time.s_DeltaTime = FrameTime;
            Input.ResetState();
            Event.s_Queue.Clear();
            SceneManager.s_Active = new Scene("");
            Resources.s_Cache.Clear();
            Random.s_Random = new System.Random(0);
            Screen.SetResolution(1280, 720, true);
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }

        /// <summary>Queues one KeyDown Event per character (read by Event.PopEvent).</summary>
        public static void TypeText(string text)
        {
            foreach (char ch in text) Event.s_Queue.Enqueue(Event.KeyDownFor(ch));
        }
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime and unscaledDeltaTime both stay at the fixed EngineHost.FrameTime each frame,
        /// and time advances by that step, unlike Unity, which measures real frame time and scales
        /// deltaTime by timeScale.
        /// </summary>
        internal static float s_DeltaTime = EngineHost.FrameTime, s_Time;
        internal static int s_FrameCount;
        public static float deltaTime { get { return s_DeltaTime; } }
        public static float unscaledDeltaTime { get { return s_DeltaTime; } }
        public static float time { get { return s_Time; } }
        public static int frameCount { get { return s_FrameCount; } }
    }

    public static class Application
    {
        private static string s_DataPath;
        public static string persistentDataPath
        {
            get
            {
                if (s_DataPath == null)
                    s_DataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), companyName, productName);
                Directory.CreateDirectory(s_DataPath); // the engine's folder always exists
                return s_DataPath;
            }
            // Unity's persistentDataPath has no setter; here it can be redirected, and the folder
            // is created on every read.
            set { s_DataPath = value; }
        }
        /// <summary>
        /// productName, version and companyName are fixed here, whereas Unity reads them from the
        /// project's Player Settings.
        /// </summary>
        public static string productName { get { return "Game"; } }
        public static string version { get { return "1.0"; } }
        public static string companyName { get { return "DefaultCompany"; } }
        public static void Quit() { EngineHost.QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { EngineHost.Output("[log] " + message); }
        /// <summary>
        /// Warnings and errors go through Log with the same prefix, so the output can't tell them
        /// apart, unlike Unity's separate log types.
        /// </summary>
        public static void LogWarning(object message) { Log(message); }
        public static void LogWarning(object message, Object context) { Log(message); }
        public static void LogError(object message) { Log(message); }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// <summary>
        /// Unlike Unity, this reads .json, .txt or .bytes files from a Resources folder beside the
        /// program, builds only TextAsset or ScriptableObject results (other types give null unless
        /// ResourceLoader supplies one), and reads .bytes files as text.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            if (EngineHost.ResourceLoader != null)
            {
                Object hosted = EngineHost.ResourceLoader(path, type);
                if (hosted != null && type.IsInstanceOfType(hosted)) return hosted;
            }
            string key = type.FullName + ":" + path;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached) && cached) return cached;
            string file = null;
            foreach (string ext in new[] { ".json", ".txt", ".bytes" })
            {
                string f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(f)) { file = f; break; }
            }
            if (file == null) return null;
            string text = File.ReadAllText(file);
            Object result = null;
            if (type == typeof(TextAsset) || type == typeof(Object)) result = new TextAsset(text);
            else if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                result = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(text, result);
            }
            if (result == null) return null;
            result.name = Path.GetFileName(path);
            s_Cache[key] = result;
            return result;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; set; } = true;
        /// <summary>
        /// The new size applies at once, while Unity applies a resolution change when the current
        /// frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public static class SystemInfo
    {
        public static bool supportsImageEffects { get { return true; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        private readonly string m_Name;
        internal Scene(string name) { m_Name = name; }
        public string name { get { return m_Name ?? ""; } }
    }

    public static class SceneManager
    {
        internal static Scene s_Active = new Scene("");
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() { return s_Active; }
        /// <summary>
        /// Called outside RunFrame, the scene loads at once; inside, it loads at the end of the
        /// same frame after queued destroys are flushed, whereas Unity completes the load in the
        /// next frame.
        /// </summary>
        public static void LoadScene(string sceneName) { EngineHost.RequestScene(sceneName); }
        internal static void RaiseLoaded()
        {
            if (sceneLoaded == null) return;
            foreach (Events.UnityAction<Scene, LoadSceneMode> h in sceneLoaded.GetInvocationList())
            {
                try { h(s_Active, LoadSceneMode.Single); }
                catch (System.Exception e) { Messages.Report(e); }
            }
        }
    }
}
