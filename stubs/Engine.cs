// Plain stand-in for Unity's API, not Unity: the frame loop that the host drives, and Time, Input,
// Application, Debug, Cursor and SceneManager.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the stand-in: it registers a builder for each scene, loads one and plays
    /// frames on it one at a time.
    /// </summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly List<string> GuiText = new List<string>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static bool building;
        internal static long frames;
        internal static string sceneToLoad;
        private static string guiClick;

        public static string Scene { get; private set; }

        public static bool QuitAsked { get; internal set; }

        public static IEnumerable<GameObject> Roots => objects.Where(o => o.transform.parent == null).ToList();

        /// <summary>
        /// An object that stays out of the scene, for Instantiate to copy.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            objects.Remove(prefab);
            return prefab;
        }

        /// <summary>
        /// Replaces the loaded scene; Awake and OnEnable run once the whole scene is built.
        /// </summary>
        public static bool Load(string name)
        {
            if (!Scenes.TryGetValue(name, out Action build))
            {
                Console.WriteLine($"Scene '{name}' couldn't be loaded because it is not in the build");
                return false;
            }
            objects.ToList().ForEach(o => o.Doom());
            doomed.Clear();
            sceneToLoad = null;
            building = true;
            build();
            building = false;
            Scene = name;
            foreach (GameObject root in Roots.Where(o => o.activeSelf))
            {
                root.Enable(true);
            }
            return true;
        }

        /// <summary>
        /// The next frame's GUI.Button with this label returns true.
        /// </summary>
        public static void ClickGui(string label) => guiClick = label;

        /// <summary>
        /// Plays one frame with these keys held; pressed makes it the first frame of their press.
        /// </summary>
        public static void Frame(bool pressed, params KeyCode[] keys)
        {
            Input.Set(keys, pressed);
            frames++;
            Each(b => b.Send("FixedUpdate"));
            Physics2D.Simulate();
            Each(b => b.Send("Update"));
            Each(b => b.RunDue());
            GuiText.Clear();
            GUI.clicked = guiClick;
            guiClick = null;
            Each(b => b.Send("OnGUI"));
            GUI.clicked = null;
            doomed.ToList().ForEach(o => o.Doom());
            doomed.Clear();
            if (sceneToLoad != null)
            {
                Load(sceneToLoad);
            }
        }

        private static void Each(Action<MonoBehaviour> call)
        {
            foreach (MonoBehaviour behaviour in objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                if (!behaviour.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
                call(behaviour);
            }
        }
    }

    public static class Time
    {
        public static float fixedDeltaTime => 0.02f;

        public static float deltaTime => fixedDeltaTime;

        public static float time => (float)(Engine.frames * 0.02);
    }

    public static class Input
    {
        private static HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> down = new HashSet<KeyCode>();

        internal static void Set(KeyCode[] keys, bool pressed)
        {
            held = new HashSet<KeyCode>(keys);
            down = pressed ? new HashSet<KeyCode>(keys) : new HashSet<KeyCode>();
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static float GetAxisRaw(string axisName) => axisName == "Horizontal"
            ? Axis(KeyCode.A, KeyCode.LeftArrow, KeyCode.D, KeyCode.RightArrow)
            : Axis(KeyCode.S, KeyCode.DownArrow, KeyCode.W, KeyCode.UpArrow);

        private static float Axis(KeyCode negative, KeyCode negativeArrow, KeyCode positive, KeyCode positiveArrow) =>
            (GetKey(positive) || GetKey(positiveArrow) ? 1f : 0f) - (GetKey(negative) || GetKey(negativeArrow) ? 1f : 0f);
    }

    public static class Application
    {
        public static bool isPlaying => true;

        public static void Quit() => Engine.QuitAsked = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;

        public static Texture2D texture { get; private set; }

        public static Vector2 hotspot { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Cursor.texture = texture;
            Cursor.hotspot = hotspot;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is replaced at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}
