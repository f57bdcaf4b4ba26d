// Stand-in for Unity: application, time, screen, cursor, layers, input and resources.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, OSXWebPlayer, WindowsWebPlayer, WebGLPlayer }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static bool isEditor;

        /// <summary>Ends the frame loop.</summary>
        public static void Quit() => Player.quit = true;

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadLevel(int index) => Player.pending = index;

        public static void LoadLevel(string name) => Player.pending = Player.IndexOf(name);

        /// <summary>Stand-in for the web page: prints the call with its function name and argument sizes.</summary>
        public static void ExternalCall(string functionName, params object[] args) =>
            System.Console.WriteLine("ExternalCall " + functionName + "(" + string.Join(", ", args.Select(a => a is System.Array array ? array.Length + " bytes" : a)) + ")");
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 seconds, so Time.time advances evenly, whereas Unity measures each frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        public static int width => 800;
        public static int height => 600;
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class LayerMask
    {
        /// <summary>
        /// Only UI and Star are known here. Even Default gives -1 here, where Unity gives 0.
        /// </summary>
        public static int NameToLayer(string layerName) => layerName == "UI" ? 5 : layerName == "Star" ? 8 : -1;
    }

    /// <summary>Read from the typed mouse of Player.Run.</summary>
    public static class Input
    {
        internal static float mouseX, mouseY;
        internal static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();

        public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseX : axisName == "Mouse Y" ? mouseY : 0f;
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => up.Contains(buttonName);
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>Reads Resources/&lt;path&gt;.txt beside the built game; null when there is none.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(System.AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } as T : null;
        }

        /// <summary>
        /// Does nothing in this stub, whereas Unity frees the asset.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
    }
}
