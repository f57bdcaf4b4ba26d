/*
 * Drives the game for the tests through Player, which takes the typed lines (move, down click,
 * wait, show) from a reader, and Play returns what it wrote. Start resets the shared statics and
 * seeds Random before Program.Start builds the scene, so each test begins from the same sky. The
 * helpers find stars through their StarWord components and take the first star from StarGenerator.
 * They also turn targets into relative cursor moves, which Click, Connect, Seed and Win chain into
 * a player's actions. Parallel runs are disabled because every test shares this static state.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's game afresh and plays it with typed mouse input, as a player would.</summary>
static class Game
{
    public static void Start(int seed = 0)
    {
        Player.Reset();
        globalState.isPaused = globalState.playerLineRunning = false;
        RotateCameraOnDrag.clickUsed = false;
        Application.platform = RuntimePlatform.LinuxPlayer;
        Random.InitState(seed);
        Program.Start();
    }

    public static string Play(params string[] input)
    {
        var output = new StringWriter();
        Player.Run(new StringReader(string.Join("\n", input)), output);
        return output.ToString();
    }

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    public static GameObject Initial => Find<StarGenerator>().initialStar;

    public static GameObject[] Stars => Object.FindObjectsOfType<StarWord>().Select(s => s.gameObject).ToArray();

    public static GameObject[] Cloud => Stars.Where(s => s != Initial).ToArray();

    public static GameObject Farthest => Cloud.OrderBy(s => Vector3.Distance(s.transform.position, Initial.transform.position)).Last();

    public static string Word(GameObject star) => star.GetComponent<StarWord>().word.word;

    public static IEnumerable<string> WordLists =>
        Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "Resources")).SelectMany(f => File.ReadAllText(f).Split(';'));

    public static Text Text(string name) => Object.FindObjectsOfType<Text>().Single(t => t.gameObject.name == name);

    /// <summary>Moves the cursor onto a point of the screen.</summary>
    public static string Aim(Vector3 screen)
    {
        // The cursor moves by an offset, so the target minus the current position is typed; for
        // example, the first star at (400, 300) seen from a cursor at (400, 200) gives "move 0
        // 100". Invariant keeps a decimal point whatever the culture.
        Vector3 from = Find<mouseCursor>().Position;
        return System.FormattableString.Invariant($"move {screen.x - from.x} {screen.y - from.y}");
    }

    /// <summary>
    /// RectTransform objects already hold screen coordinates, while world objects are projected
    /// through the main camera.
    /// </summary>
    public static string Aim(GameObject target) =>
        Aim(target.transform is RectTransform ? target.transform.position : Camera.main.WorldToScreenPoint(target.transform.position));

    public static void Click(GameObject target) => Play(Aim(target), "down click", "up click");

    public static void Seed() => Click(Initial);

    public static void Connect(GameObject from, GameObject to)
    {
        // Press and release go in separate Play calls, so the drag ends on the second star.
        Play(Aim(from), "down click");
        Play(Aim(to), "up click");
    }

    /// <summary>Seeds the sky, links the first star to the farthest of its cloud and lets the rest fade.</summary>
    public static void Win()
    {
        Seed();
        Connect(Initial, Farthest);
        Play("wait 141");
    }
}
