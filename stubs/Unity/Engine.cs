// Stands in for Unity's API for this project: time, randomness, logging, the application, the
// cursor, PlayerPrefs and scene loading.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Frames last 1/60 s; deltaTime is scaled by timeScale, unscaledDeltaTime is not.
    /// </summary>
    public static class Time
    {
        internal const float FrameLength = 1f / 60f;

        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        internal static float time { get; private set; }

        internal static void Advance()
        {
            unscaledDeltaTime = FrameLength;
            deltaTime = FrameLength * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            time = 0f;
        }
    }

    /// <summary>
    /// A seeded generator: the same seed gives the same run.
    /// </summary>
    public static class Random
    {
        internal const int StartingSeed = 12345;

        private static System.Random generator = new System.Random(StartingSeed);

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>
        /// Excludes max, or returns min when max is not above it.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive > minInclusive ? generator.Next(minInclusive, maxExclusive) : minInclusive;
        }

        /// <summary>
        /// Both ends included.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * (float)(generator.Next(0, int.MaxValue) / (double)(int.MaxValue - 1));
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = generator.NextDouble() * 2.0 * Math.PI;
                double radius = Math.Sqrt(generator.NextDouble());
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            StandInHost.Print(message?.ToString() ?? "Null");
        }

        /// <summary>
        /// Lines are drawn only in the editor's scene view, which the stand-in has not.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }
    }

    public static class Application
    {
        public static bool isPlaying => true;

        public static bool isEditor => StandInHost.IsEditor;

        public static void Quit()
        {
            StandInHost.HasQuit = true;
            PlayerPrefs.Save();
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState = CursorLockMode.None;
    }

    /// <summary>
    /// Typed values by key, read from the host's file at first use and written when the game quits.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    string path = StandInHost.PlayerPrefsPath;
                    if (path != null && File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length == 3)
                            {
                                values[parts[1]] = parts[0] switch
                                {
                                    "int" => int.Parse(parts[2], CultureInfo.InvariantCulture),
                                    "float" => float.Parse(parts[2], CultureInfo.InvariantCulture),
                                    _ => Uri.UnescapeDataString(parts[2])
                                };
                            }
                        }
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key) => Values.TryGetValue(key, out object value) && value is int i ? i : 0;

        public static float GetFloat(string key) => Values.TryGetValue(key, out object value) && value is float f ? f : 0f;

        public static string GetString(string key) => Values.TryGetValue(key, out object value) && value is string s ? s : "";

        public static void SetInt(string key, int value) => Values[key] = value;

        public static void SetFloat(string key, float value) => Values[key] = value;

        public static void SetString(string key, string value) => Values[key] = value;

        public static void Save()
        {
            string path = StandInHost.PlayerPrefsPath;
            if (path == null || values == null)
            {
                return;
            }
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in values)
            {
                string text = pair.Value switch
                {
                    int i => "int\t" + pair.Key + "\t" + i.ToString(CultureInfo.InvariantCulture),
                    float f => "float\t" + pair.Key + "\t" + f.ToString("R", CultureInfo.InvariantCulture),
                    _ => "string\t" + pair.Key + "\t" + Uri.EscapeDataString((string)pair.Value)
                };
                lines.Add(text);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, lines);
        }

        internal static void Forget()
        {
            values = null;
        }
    }

    /// <summary>
    /// Tells whether a scene load has finished.
    /// </summary>
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// At the next frame every object not kept by DontDestroyOnLoad goes and the scene is laid out.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation();
            World.LoadScene(sceneName, operation);
            return operation;
        }

        public static Scene GetActiveScene() => new Scene { name = World.ActiveScene };
    }
}

namespace UnityEngine.PlayerLoop
{
    /// <summary>
    /// Named by a using directive in src/; nothing in it is called.
    /// </summary>
    internal static class PlayerLoopNamespace
    {
    }
}
