// Stand-in for Unity's runtime services: Time, Input, Screen, Camera, Resources, PlayerPrefs,
// Application, Debug, GUI, and the assets and renderers that only hold their values (nothing is
// drawn or heard). EngineHost is the host-facing side: it runs frames and sets pointer and screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { Mouse0 }
    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float time { get; internal set; }
        public static float deltaTime => 0.02f * timeScale;
    }

    public static class Input
    {
        internal static Vector2 pointer;
        internal static bool pointerDown;
        internal static int pressFrame = -1;

        public static Vector3 mousePosition => pointer;
        public static bool GetKey(KeyCode key) => pointerDown;
        /// <summary>True only in the frame the press began.</summary>
        public static bool GetKeyDown(KeyCode key) => pointerDown && pressFrame == Scene.frame;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
        public static int sleepTimeout { get; set; }
    }

    /// <summary>An orthographic camera looking along +z; rotation is ignored.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        float PixelsPerUnit => Screen.height / (2 * orthographicSize);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 camera = transform.position;
            return new Vector3((position.x - camera.x) * PixelsPerUnit + Screen.width / 2f,
                (position.y - camera.y) * PixelsPerUnit + Screen.height / 2f, position.z - camera.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 camera = transform.position;
            return new Vector3(camera.x + (position.x - Screen.width / 2f) / PixelsPerUnit,
                camera.y + (position.y - Screen.height / 2f) / PixelsPerUnit, position.z + camera.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public static class RectTransformUtility
    {
        /// <summary>UI objects stand at screen positions here, so the local point is the screen
        /// point less the rectangle's position.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera camera, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Material : Object { }
    public class AnimationCurve { }

    public static class Resources
    {
        /// <summary>Assets/Resources/&lt;path&gt;.txt under the working directory as a TextAsset,
        /// &lt;path&gt;.png as a Sprite, else null.</summary>
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(Environment.CurrentDirectory, "Assets", "Resources", path);
            if (type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file + ".txt"))
            {
                return new TextAsset(File.ReadAllText(file + ".txt")) { name = Path.GetFileName(path) };
            }
            if (type.IsAssignableFrom(typeof(Sprite)) && File.Exists(file + ".png"))
            {
                return new Sprite { name = Path.GetFileName(path) };
            }
            return null;
        }
    }

    /// <summary>Values kept in one file, written by Save.</summary>
    public static class PlayerPrefs
    {
        internal static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-stand-in", "playerprefs.txt");
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(line => line.Split('\t')).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        internal static void Reload() { values = null; }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => Values.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : 0;
        public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllLines(file, Values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public static class Application
    {
        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? SystemLanguage.ChineseSimplified : SystemLanguage.English;

        public static string identifier => "com.example.game";

        /// <summary>No scenes exist here: the name asked for is logged and kept.</summary>
        public static string loadedLevelName { get; private set; }

        public static void LoadLevel(string name)
        {
            Debug.Log("LoadLevel " + name);
            loadedLevelName = name;
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild => true;
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    public static class GUI
    {
        /// <summary>True when the pointer went down this frame inside rect (y counts from the top).</summary>
        public static bool Button(Rect rect, string text) =>
            Input.GetKeyDown(KeyCode.Mouse0) && rect.Contains(new Vector2(Input.pointer.x, Screen.height - Input.pointer.y));
    }

    /// <summary>Named by CommonDefine's using alias; the game draws its numbers from System.Random.</summary>
    public static class Random { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public void Play() { }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
    }

    public class LineRenderer : Component
    {
        public float startWidth, endWidth;
        Vector3[] positions = new Vector3[0];

        public int positionCount { get { return positions.Length; } set { Array.Resize(ref positions, value); } }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class TrailRenderer : Component
    {
        public Material material;
        public int sortingOrder;
        public float time;
        public AnimationCurve widthCurve;
    }

    /// <summary>The host's side of the engine: frames, pointer, screen size, the PlayerPrefs file
    /// and a clean scene for tests.</summary>
    public static class EngineHost
    {
        /// <summary>Start for new scripts, Update, coroutines, the physics step, OnGUI, the pending
        /// Destroys; then Time moves on by 0.02 s times Time.timeScale.</summary>
        public static void RunFrame() => Scene.RunFrame();

        public static void SetPointer(Vector2 position, bool down)
        {
            if (down && !Input.pointerDown) Input.pressFrame = Scene.frame;
            Input.pointer = position;
            Input.pointerDown = down;
        }

        public static void SetScreenSize(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void SetPlayerPrefsFile(string path)
        {
            PlayerPrefs.file = path;
            PlayerPrefs.Reload();
        }

        /// <summary>Destroys every object at once and sets time and pointer back to their start.</summary>
        public static void ClearScene()
        {
            Scene.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            SetPointer(Vector2.zero, false);
        }
    }
}
