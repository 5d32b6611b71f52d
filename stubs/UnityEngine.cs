// Stand-in for the Unity engine's value types, time, input, preferences and application, and the
// few components the game's scripts touch (audio, camera, collider). Plain in-memory versions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float f) => new(a.x * f, a.y * f);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 right => new(1, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
    }

    public record struct Quaternion(Vector3 eulerAngles)
    {
        public static Quaternion identity => new(new Vector3());
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color white => new(1, 1, 1, 1);
        public static Color grey => new(0.5f, 0.5f, 0.5f, 1);
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new();
        public Vector3 position;
        public Vector3 eulerAngles;
        public Quaternion rotation => new(eulerAngles);

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
                if (gameObject != null) Engine.Refresh(gameObject);
            }
        }

        /// <summary>
        /// Angles are added to the stored Euler values and never wrapped, so 300 plus 100 gives
        /// 400; Unity composes a rotation and reads eulerAngles back in the range 0 to 360.
        /// </summary>
        public void Rotate(Vector3 angles) => eulerAngles += angles;
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector3 localScale = new(1, 1, 1);
    }

    public class Camera : Behaviour { }
    public class Collider : Component { }
    public class Material : Object { }

    public class AudioSource : Behaviour
    {
        public bool mute;
        /// <summary>
        /// Play does nothing here; Unity starts the source's clip.
        /// </summary>
        public void Play() { }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Nothing in this class advances these values; Unity updates them every frame.
        /// </summary>
        public static float deltaTime, unscaledDeltaTime, time, realtimeSinceStartup;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>Saved preferences, kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new();
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static string GetString(string key) => prefs.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }

    public static class Application
    {
        public static string identifier = "com.DefaultCompany.BicycleRacing";
        public static RuntimePlatform platform = RuntimePlatform.Android;
        /// <summary>Host: set to NotReachable to play offline.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>Host: true once the game has asked to quit.</summary>
        public static bool quitting;

        public static int loadedLevel => Engine.LoadedIndex;
        public static void LoadLevel(string name) => Engine.Load(name);
        public static void LoadLevel(int index) => Engine.Load(Engine.SceneName(index));
        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            Engine.Load(name, op);
            return op;
        }
        /// <summary>
        /// Only logs the address, where Unity opens it with the platform's handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        public static void Quit() => quitting = true;
    }

    public enum KeyCode { None, D, Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
    }
}
