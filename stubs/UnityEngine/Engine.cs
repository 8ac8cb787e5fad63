// A plain stand-in for the Unity engine's loop, scenes, clock, input and settings. The host
// registers a builder for each build index, loads the first scene and runs the frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Builders by build index, as Unity's Build Settings list the scenes.</summary>
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Routine> Routines = new List<Routine>();
        internal static int? NextScene;
        internal static double Clock;

        public static int Scene { get; private set; }

        /// <summary>Drops the current scene's objects and builds the scene of that index.</summary>
        public static void Load(int index)
        {
            Objects.Clear();
            Behaviours.Clear();
            Routines.Clear();
            Scene = index;
            Scenes[index]();
        }

        /// <summary>Awake, then Start, once each; Update; the coroutines that are due; then the
        /// clock moves on, and a scene asked for in this frame is loaded.</summary>
        public static void Frame()
        {
            foreach (MonoBehaviour behaviour in Live())
                if (!behaviour.awoken) { behaviour.awoken = true; Call(behaviour, "Awake"); }
            foreach (MonoBehaviour behaviour in Live())
                if (behaviour.enabled && !behaviour.started) { behaviour.started = true; Call(behaviour, "Start"); }
            foreach (MonoBehaviour behaviour in Live())
                if (behaviour.enabled) Call(behaviour, "Update");
            foreach (Routine routine in Routines.ToList())
                if (routine.Due <= Clock + 1e-6 && Routines.Contains(routine)) routine.Step();
            Clock += Time.deltaTime;
            if (NextScene is int index)
            {
                NextScene = null;
                Load(index);
            }
        }

        /// <summary>What Unity's physics does when the collider enters the trigger object.</summary>
        public static void Trigger(GameObject trigger, Collider other)
        {
            foreach (MonoBehaviour behaviour in trigger.GetComponents<MonoBehaviour>())
                if (behaviour.enabled) Call(behaviour, "OnTriggerEnter", other);
        }

        static List<MonoBehaviour> Live() => Behaviours.Where(b => b.gameObject.activeInHierarchy).ToList();

        static void Call(MonoBehaviour behaviour, string message, params object[] arguments) =>
            behaviour.GetType()
                .GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(behaviour, arguments);
    }

    public static class Application
    {
        static string dataPath;

        /// <summary>-1 until set: the frames then run at 60 a second.</summary>
        public static int targetFrameRate = -1;

        /// <summary>Set by Quit for the host to read; the code after Quit still runs.</summary>
        public static bool quitRequested;

        /// <summary>The working directory until the host or a test sets it.</summary>
        public static string persistentDataPath
        {
            get => dataPath ?? Directory.GetCurrentDirectory();
            set => dataPath = value;
        }

        public static void Quit() => quitRequested = true;
    }

    public static class Time
    {
        public static float deltaTime => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum KeyCode { Escape }

    /// <summary>Reads what the host has set.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) keys.Add(key);
            else keys.Remove(key);
        }
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class RenderSettings
    {
        public static Color fogColor;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is loaded at the end of this frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.NextScene = sceneBuildIndex;
    }
}
