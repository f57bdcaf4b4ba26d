// Stand-in for Unity: the player's scene list and frame loop, a mouse typed on standard input and a
// screen printed as text.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<(string name, System.Action build)> scenes = new List<(string, System.Action)>();
        internal static int pending = -1;
        internal static bool quit;
        public static string scene;

        public static void Register(string name, System.Action build) => scenes.Add((name, build));

        internal static int IndexOf(string name) => scenes.FindIndex(s => s.name == name);

        /// <summary>Destroys every object, kept ones too, and forgets the scenes: a fresh start.</summary>
        public static void Reset()
        {
            objects.ToList().ForEach(Object.DestroyImmediate);
            scenes.Clear();
            pending = -1;
            quit = false;
            Input.held.Clear();
        }

        /// <summary>Takes an object out of the running scene, as a prefab asset is: only its clones join it.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.Hierarchy().ToList().ForEach(g => objects.Remove(g));
            return go;
        }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad, then builds the scene.</summary>
        public static void Load(int index)
        {
            // Unity would send OnDisable and OnDestroy to these objects, but this stub removes
            // them silently.
            objects.Where(go => !go.kept).ToList().ForEach(Object.DestroyImmediate);
            scene = scenes[index].name;
            scenes[index].build();
            Awaken(objects.ToList());
        }

        internal static void Awaken(IEnumerable<GameObject> list)
        {
            foreach (MonoBehaviour behaviour in list.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList())
            {
                if (behaviour.Live && !behaviour.awoken)
                {
                    behaviour.awoken = true;
                    behaviour.Call("Awake");
                }
            }
        }

        /// <summary>
        /// Unlike Unity, a frame here sends no OnEnable, FixedUpdate, OnDestroy or coroutine steps.
        /// It only calls Awake, Start, Update and LateUpdate by reflection, then applies destroys
        /// and a pending load.
        /// </summary>
        public static void Frame()
        {
            List<GameObject> present = objects.ToList();
            Awaken(present);
            List<MonoBehaviour> behaviours = present.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.Live && !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (string message in new[] { "Update", "LateUpdate" })
            {
                foreach (MonoBehaviour behaviour in behaviours.Where(b => b.Live && b.started))
                    behaviour.Call(message);
            }
            doomed.ForEach(Object.DestroyImmediate);
            doomed.Clear();
            Time.time += Time.deltaTime;
            if (pending >= 0)
            {
                int index = pending;
                pending = -1;
                Load(index);
            }
        }

        /// <summary>
        /// The mouse, a command a line: move DX DY, down click|right, up click|right, wait S, show.
        /// Runs until the input ends or Application.Quit is called.
        /// </summary>
        public static void Run(TextReader input, TextWriter output)
        {
            var buttons = new Dictionary<string, string> { ["click"] = "Click", ["right"] = "Right Click" };
            string line;
            while (!quit && (line = input.ReadLine()) != null)
            {
                string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
                float x = 0f, y = 0f;
                bool Number(int i, out float value) => float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                if (words.Length == 3 && words[0] == "move" && Number(1, out x) && Number(2, out y))
                {
                    Input.mouseX = x;
                    Input.mouseY = y;
                    Frame();
                    Input.mouseX = Input.mouseY = 0f;
                }
                else if (words.Length == 2 && (words[0] == "down" || words[0] == "up") && buttons.TryGetValue(words[1], out string button))
                {
                    if (words[0] == "down")
                        Input.held.Add(button);
                    else
                        Input.held.Remove(button);
                    (words[0] == "down" ? Input.down : Input.up).Add(button);
                    Frame();
                    Input.down.Clear();
                    Input.up.Clear();
                }
                else if (words.Length == 2 && words[0] == "wait" && Number(1, out x))
                {
                    for (int i = 0; i < System.Math.Round(x / Time.deltaTime) && !quit; i++)
                        Frame();
                }
                else if (words.Length == 1 && words[0] == "show")
                    Show(output);
                else if (words.Length > 0)
                    System.Console.Error.WriteLine("unknown input: " + line);
            }
        }

        /// <summary>The screen: a line for each thing that would be drawn or heard.</summary>
        static void Show(TextWriter output)
        {
            Camera camera = Camera.main;
            string OnScreen(Vector3 p)
            {
                Vector3 s = camera.WorldToScreenPoint(p);
                return s.z > 0f ? $"({s.x:F1}, {s.y:F1})" : "(behind the camera)";
            }
            output.WriteLine("scene " + scene);
            foreach (Text text in Object.FindObjectsOfType<Text>())
                output.WriteLine($"text \"{text.text}\" alpha {text.color.a:F2} at ({text.transform.position.x:F1}, {text.transform.position.y:F1})");
            foreach (ParticleSystem particle in Object.FindObjectsOfType<ParticleSystem>())
                output.WriteLine($"star {particle.gameObject.name} at {OnScreen(particle.transform.position)} colour {particle.startColor} speed {particle.playbackSpeed}");
            foreach (LineRenderer line in Object.FindObjectsOfType<LineRenderer>())
                output.WriteLine($"line {line.material?.name} from {OnScreen(line.start)} to {OnScreen(line.end)}");
            foreach (SpriteRenderer sprite in Object.FindObjectsOfType<SpriteRenderer>())
                output.WriteLine($"cursor at {OnScreen(sprite.transform.position)} {(sprite.enabled ? "shown" : "hidden")}");
            foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying))
                output.WriteLine("sound " + source.playing.name);
        }
    }
}
