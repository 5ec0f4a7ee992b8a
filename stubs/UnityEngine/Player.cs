/*
 * Stand-in for the engine: the player's services (log, input, display, quality, saved preferences,
 * application), the camera, animator and sprite components, and the editor's attributes. They keep
 * what they are given for the host to show; nothing is drawn or played.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Input
    {
        /// <summary>
        /// True during the one frame after the host pressed that button.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => Engine.pressed.Contains(buttonName);
    }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;

        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    /// <summary>
    /// A stand-in display with five modes, currently 1920 x 1080 at 60 Hz.
    /// </summary>
    public static class Screen
    {
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1280, height = 720, refreshRate = 75 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 75 },
        };

        public static Resolution currentResolution { get; private set; } = resolutions[3];
        public static bool fullScreen { get; set; } = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            currentResolution = new Resolution { width = width, height = height, refreshRate = currentResolution.refreshRate };
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        static int level = 2;

        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = index;
    }

    /// <summary>
    /// Kept in a plain text file, one key and value a line, so they survive a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        public static int GetInt(string key, int defaultValue) => Read().TryGetValue(key, out string value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue) => Read().TryGetValue(key, out string value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetInt(string key, int value) => Write(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Write(key, value.ToString(CultureInfo.InvariantCulture));

        static Dictionary<string, string> Read()
        {
            return (File.Exists(path) ? File.ReadAllLines(path) : new string[0]).Select(line => line.Split(' '))
                .ToDictionary(pair => pair[0], pair => pair[1]);
        }

        static void Write(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(path, prefs.Select(pair => pair.Key + " " + pair.Value));
        }
    }

    public static class Application
    {
        public static bool isEditor => false;

        public static void Quit() => Engine.quit = true;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Camera.main is the first enabled camera of the loaded scene.
    /// </summary>
    public class Camera : Behaviour
    {
        public Color backgroundColor;

        public static Camera main => Engine.Objects().Where(obj => obj.activeInHierarchy)
            .SelectMany(obj => obj.components.OfType<Camera>()).FirstOrDefault(camera => camera.enabled);
    }

    public class Animator : Behaviour
    {
        public string lastTrigger;

        public void SetTrigger(string name) => lastTrigger = name;
    }

    public class Sprite : Object
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SpaceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene is loaded at the end of the frame, by the builder that the host registered.
        /// </summary>
        public static void LoadSceneAsync(string sceneName) => Engine.loading = sceneName;
    }
}
