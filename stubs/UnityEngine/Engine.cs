// Stand-in for the rest of the Unity engine that the game's scripts call: logging, input, time,
// player prefs, value types, attributes, camera and canvas. Not the engine: no renderer, no
// layout; touches and the screen size are set by the host.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public static class Application
    {
        private static LogCallback _logCallback;

        /// <summary>
        /// One callback; each call replaces it and null clears it.
        /// </summary>
        public static void RegisterLogCallback(LogCallback handler)
        {
            _logCallback = handler;
        }

        /// <summary>
        /// Destroys the scene's root objects, except those given to DontDestroyOnLoad, and builds
        /// the scene with this index.
        /// </summary>
        public static void LoadLevel(int index)
        {
            foreach (var root in GameObject.All.Where(g => g.transform.parent == null && !g.KeptOnLoad).ToList())
            {
                root.DestroyTree();
            }

            // The scene is built at once, inside this call, while the engine completes the load at
            // the end of the frame.
            Host.Scenes[index]();
        }

        internal static void Report(string message, string stackTrace, LogType type)
        {
            if (_logCallback != null)
            {
                _logCallback(message, stackTrace, type);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // A null message throws NullReferenceException here, while the engine logs it as
            // "Null".
            Application.Report(message.ToString(), new StackTrace(1).ToString(), LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Application.Report(message.ToString(), new StackTrace(1).ToString(), LogType.Warning);
        }

        public static void LogError(object message)
        {
            Application.Report(message.ToString(), new StackTrace(1).ToString(), LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Application.Report(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? new StackTrace(1).ToString(), LogType.Exception);
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Touch[] touches { get; set; } = new Touch[0];
    }

    public static class Screen
    {
        public static int height { get; set; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for the life of the process, while the engine writes them to
        /// disk.
        /// </summary>
        private static readonly Dictionary<string, int> _ints = new Dictionary<string, int>();

        public static void SetInt(string key, int value)
        {
            _ints[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return _ints.TryGetValue(key, out value) ? value : defaultValue;
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1, 1, 1); }
        }

        public static Color yellow
        {
            get { return new Color(1, 0.92f, 0.016f); }
        }

        public static Color red
        {
            get { return new Color(1, 0, 0); }
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so AddComponent adds no required component, unlike the engine,
        /// which adds it.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }

    public enum RenderingPath
    {
        VertexLit,
        UsePlayerSettings
    }

    public class Camera : Behaviour
    {
        public RenderingPath renderingPath;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class Canvas : Behaviour
    {
        /// <summary>
        /// Nothing to rebuild: the stand-in has no layout.
        /// </summary>
        public static void ForceUpdateCanvases()
        {
        }
    }
}
