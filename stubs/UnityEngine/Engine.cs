// stands in for the Unity engine's player: the scenes in build order, the frame loop, input, time and quit
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // the host's part: it adds the scenes, loads one and runs the frames
    public static class Engine
    {
        /// <summary>
        /// Every frame lasts exactly this long, and Time.deltaTime returns it, whereas Unity
        /// measures each frame's real duration.
        /// </summary>
        public const float frameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static bool building;
        internal static Scene activeScene;
        internal static int sceneToLoad = -1;
        internal static KeyCode key;
        internal static bool click;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        // the build settings: the build action makes the scene's objects, as its scene file would hold them
        public static void AddScene(string name, Action build)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0) scenes.Add((name, build));
            else scenes[index] = (name, build);
        }

        public static void Load(int buildIndex)
        {
            SceneManager.LoadScene(buildIndex);
            EndFrame();
        }

        public static void Load(string name)
        {
            SceneManager.LoadScene(name);
            EndFrame();
        }

        // one frame: the key or click is down in it; starts, updates, then destroys and a pending scene load
        public static void Frame(KeyCode pressed = KeyCode.None, bool clicked = false)
        {
            key = pressed;
            click = clicked;
            // Only Start and Update are sent each frame here; Unity also sends FixedUpdate and
            // LateUpdate.
            foreach (MonoBehaviour b in Behaviours())
                if (Runs(b) && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (MonoBehaviour b in Behaviours())
                if (Runs(b) && b.started) Send(b, "Update");
            key = KeyCode.None;
            click = false;
            EndFrame();
        }

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static bool Runs(MonoBehaviour b) => b.awoken && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;

        static void EndFrame()
        {
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
            if (sceneToLoad < 0) return;
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            activeScene = new Scene(scenes[sceneToLoad].name, sceneToLoad);
            sceneToLoad = -1;
            building = true;
            scenes[activeScene.buildIndex].build();
            building = false;
            foreach (GameObject g in objects.ToList()) Wake(g);
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in g.components) Unload(c);
                g.transform.SetParent(null, false);
                objects.Remove(g);
            }
            else if (obj is Component component)
            {
                Unload(component);
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        static void Unload(Component c)
        {
            if (c is MonoBehaviour b && b.awoken)
            {
                if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnDisable");
                Send(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        internal static void Add(GameObject g)
        {
            g.inScene = true;
            objects.Add(g);
        }

        // an instantiated hierarchy joins the scene and wakes at once
        internal static GameObject Enter(GameObject root)
        {
            List<GameObject> tree = root.Tree().ToList();
            foreach (GameObject g in tree) Add(g);
            foreach (GameObject g in tree) Wake(g);
            return root;
        }

        internal static void Wake(GameObject g)
        {
            if (g.activeInHierarchy)
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Wake(b);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Send(b, "Awake");
            if (b.enabled) Send(b, "OnEnable");
        }

        // found by name, private ones and ones of a base class too
        internal static void Send(MonoBehaviour b, string message)
        {
            if (!messages.TryGetValue((b.GetType(), message), out MethodInfo method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                        | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(b.GetType(), message)] = method;
            }
            try
            {
                method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                // as in unity's console: printed, and the frame goes on
                Console.WriteLine(e);
            }
        }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => key == Engine.key;
        /// <summary>
        /// Only button 0 can be down in this stub, whereas Unity also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.click;
    }

    /// <summary>
    /// This stub has five keys only, whereas Unity's KeyCode names every key and mouse button.
    /// </summary>
    public enum KeyCode { None, Space, F5, F6, F7 }

    public static class Time
    {
        public static float deltaTime => Engine.frameTime;
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Here Quit only raises quitting, and the host's loop stops on it; in Unity, Quit also
        /// shuts the player down.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }
        public int buildIndex { get; }
    }

    // a scene loads at the end of the frame, after the old one is destroyed
    public static class SceneManager
    {
        public static Scene GetActiveScene() => Engine.activeScene;

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex >= 0 && sceneBuildIndex < Engine.scenes.Count) Engine.sceneToLoad = sceneBuildIndex;
            else Debug.Log("Scene with build index " + sceneBuildIndex + " couldn't be loaded: it is not in the build settings");
        }

        public static void LoadScene(string sceneName)
        {
            int index = Engine.scenes.FindIndex(s => s.name == sceneName);
            if (index >= 0) Engine.sceneToLoad = index;
            else Debug.Log("Scene '" + sceneName + "' couldn't be loaded: it is not in the build settings");
        }
    }
}
