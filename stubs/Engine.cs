// Plain stand-in for the Unity engine, written from what src/ calls; no engine code is in it.
// Time, input, logging, attributes, yield instructions and the components that only hold values:
// nothing is drawn, animated or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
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

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time => (float)Host.Now;
    }

    public enum KeyCode
    {
        A,
        D,
        E,
        F,
        W,
        LeftArrow,
        RightArrow
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Host.Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Host.Down.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("warning: " + message);
    }

    public static class Application
    {
        /// <summary>
        /// This only raises a flag that the host polls, whereas Unity closes the player.
        /// </summary>
        public static void Quit() => Host.QuitRequested = true;
    }

    public class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        /// <summary>
        /// Empty here, whereas Unity draws the sphere in the Scene view.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => Host.MainCamera();
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _parameters = new Dictionary<string, bool>();

        public bool applyRootMotion { get; set; }

        /// <summary>The last state played; no animation runs here.</summary>
        public string state { get; private set; }

        public void SetBool(string name, bool value) => _parameters[name] = value;
        public bool GetBool(string name) => _parameters.TryGetValue(name, out var value) && value;
        /// <summary>
        /// A trigger set here stays true until SetBool clears it, unlike Unity, where a transition
        /// consumes it.
        /// </summary>
        public void SetTrigger(string name) => _parameters[name] = true;
        public void Play(string stateName) => state = stateName;
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Plays nothing: each clip started prints one line naming it.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("sound: " + clip.name + (loop ? " (loop)" : ""));
        }

        public void Stop() => isPlaying = false;
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Color color { get; set; } = Color.white;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }

    public class Text : Behaviour
    {
        public string text { get; set; }
    }
}

namespace UnityEngine.UIElements
{
    /// <summary>Only named by `using` lines in src/.</summary>
    internal class Placeholder
    {
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>Only named by `using` lines in src/.</summary>
    internal class Placeholder
    {
    }
}
