/*
 * Sets up the game without scene files. Start registers one build method per scene by name, loads
 * scene 0 and runs a single frame. Main then hands the loop to Player.Run, which turns typed mouse
 * commands into frames. Each build method creates game objects, adds the game's behaviours and
 * fills their fields the way an inspector would, wiring the objects to one another. Objects passed
 * to Player.Prefab leave the running scene and serve only as templates for clones. Child, Star,
 * Label and Fading build the object shapes that repeat.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part: builds the objects of the game's two scenes, which Unity would load from scene
/// files, with the scripts of src/ on them and their inspector values set, then loads scene 0 and plays
/// from the mouse typed on standard input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Start();
        // Run only drives frames over whatever Start built. Without Start, no scene exists and the
        // frames find no objects.
        Player.Run(System.Console.In, System.Console.Out);
    }

    /// <summary>Registers the two scenes, loads scene 0 and plays its first frame.</summary>
    public static void Start()
    {
        // Registration order fixes the scene indices: Main is 0 and Ending is 1.
        Player.Register("Main", BuildMain);
        Player.Register("Ending", BuildEnding);
        // Load builds Main and awakens it. The Frame that follows runs every Start and the first
        // Update before any input is read.
        Player.Load(0);
        Player.Frame();
    }

    static void BuildMain()
    {
        // Both cameras are children placed 10 units behind the arm, so any rotation of the arm
        // swings them around its origin.
        GameObject arm = new GameObject("Arm");
        RotateCameraOnDrag rotate = arm.AddComponent<RotateCameraOnDrag>();
        Camera camera = Child(arm, "Main Camera").AddComponent<Camera>();
        // Camera.main finds a camera by this tag, and Player's text screen projects positions
        // through it.
        camera.gameObject.tag = "MainCamera";
        Camera screenshotCamera = Child(arm, "Screenshot Camera").AddComponent<Camera>();
        screenshotCamera.enabled = false;

        GameObject audio = new GameObject("Audio");
        AudioManager audioManager = audio.AddComponent<AudioManager>();
        audioManager.music = audio.AddComponent<AudioSource>();
        audioManager.music.clip = new AudioClip { name = "Music", length = 30f };
        audioManager.connectPlayer = new[] { audio.AddComponent<AudioSource>(), audio.AddComponent<AudioSource>(), audio.AddComponent<AudioSource>() };
        audioManager.connectSounds = new[] { new AudioClip { name = "Chime 1", length = 1.5f }, new AudioClip { name = "Chime 2", length = 1.5f }, new AudioClip { name = "Chime 3", length = 1.5f } };

        GameObject line = new GameObject("Line");
        LerpLine lerp = line.AddComponent<LerpLine>();
        lerp.lr = line.AddComponent<LineRenderer>();
        // The chained assignment makes playerLine and the renderer's starting material the same
        // Material object. societyLine is a second, separate one.
        lerp.playerLine = lerp.lr.material = new Material { name = "Player Line" };
        lerp.societyLine = new Material { name = "Society Line" };
        // The line leaves the scene before any star exists, so it only appears as clones. Every
        // star's ConnectStar holds this template.
        Player.Prefab(line);

        StarGenerator generator = new GameObject("Star Generator").AddComponent<StarGenerator>();
        generator.offset = 3f;
        generator.initialStar = Star("Initial Star", new Word("Idea", WordType.INITIAL), line, generator);
        // The template is built in the scene and then removed by Prefab before Load awakens
        // objects, so its behaviours get no Awake. Only its clones are awoken.
        generator.starPrefab = Player.Prefab(Star("Star", new Word(string.Empty, WordType.INITIAL), line, null));

        GameObject canvas = new GameObject("Canvas");
        IntroTextController intro = canvas.AddComponent<IntroTextController>();
        // Title and intro start white and visible. Every other hint starts as Color.clear, with
        // alpha 0.
        intro.titleText = Fading(canvas, "Title", "A Sky of Words", 400f, 480f, Color.white);
        intro.introText = Fading(canvas, "Intro", "Every star holds a word. Click the bright star to begin.", 400f, 440f, Color.white);
        intro.connectText = Fading(canvas, "Connect", "Drag from one star to another to connect them", 400f, 540f, Color.clear);
        intro.moveText = Fading(canvas, "Move", "Click a star to move to it", 400f, 540f, Color.clear);
        intro.dragText = Fading(canvas, "Drag", "Drag the empty sky to look around", 400f, 540f, Color.clear);
        intro.zoomText = Fading(canvas, "Zoom", "Hold the right button and drag to zoom", 400f, 540f, Color.clear);
        intro.goalText = Fading(canvas, "Goal", "Link every star before it fades", 400f, 540f, Color.clear);
        intro.wordLabel = Label(canvas, "Word Label", "", 400f, 60f, Color.white);

        GameObject cursor = new GameObject("Cursor");
        cursor.AddComponent<SpriteRenderer>();
        mouseCursor mouse = cursor.AddComponent<mouseCursor>();
        mouse.armReference = arm;
        mouse.textCanvas = canvas;
        rotate.mCursor = mouse;
        rotate.textCanvas = canvas;

        new GameObject("EventSystem").AddComponent<EventSystem>();

        GameObject endUI = new GameObject("End UI");
        GameObject save = Label(endUI, "Save screenshot", "Save screenshot", 300f, 150f, Color.white).gameObject;
        save.layer = LayerMask.NameToLayer("UI");
        ScreenCaptureOnClick capture = save.AddComponent<ScreenCaptureOnClick>();
        capture.gen = generator;
        capture.sShotCamera = screenshotCamera;
        GameObject exit = Label(endUI, "Exit", "Exit", 500f, 150f, Color.white).gameObject;
        exit.layer = LayerMask.NameToLayer("UI");
        exit.AddComponent<ExitOnClick>();
        // Deactivated after its children are built, so its behaviours are not Live and get no
        // Awake until the root is activated.
        endUI.SetActive(false);
        generator.endUI = endUI;
    }

    static void BuildEnding()
    {
        // Load destroyed the Main scene's cameras, since none were kept, so the Ending scene needs
        // its own camera tagged for Camera.main.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0f, 0f, -10f);
        GameObject canvas = new GameObject("Canvas");
        EndingManager ending = canvas.AddComponent<EndingManager>();
        ending.endingText = Fading(canvas, "Heading", "Your constellation", 400f, 520f, Color.clear).GetComponent<Text>();
        ending.words = new List<Text>();
        ending.baseWord = Player.Prefab(Fading(null, "Word", "", 0f, 0f, Color.clear));
        // Credits start at y -40 with speed 85. They stay inactive, neither awoken nor updated,
        // until something activates them.
        GameObject credits = Fading(null, "Credits", "Thanks for playing\n\nWords, stars and code\nby the developers", 400f, -40f, Color.white);
        CreditsText scroll = credits.AddComponent<CreditsText>();
        scroll.text = credits.GetComponent<Text>();
        scroll.speed = 85f;
        credits.SetActive(false);
        ending.creditsText = credits;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = new Vector3(0f, 0f, -10f);
        return child;
    }

    /// <summary>
    /// The initial star is handed the generator; the prefab, outside the scene, is not, and its clones
    /// get it through RegisterStarGenerator.
    /// </summary>
    static GameObject Star(string name, Word word, GameObject line, StarGenerator generator)
    {
        // A generator marks the initial star: it never fades and needs no connection. The template
        // star is the reverse.
        bool initial = generator != null;
        GameObject star = new GameObject(name);
        star.layer = LayerMask.NameToLayer("Star");
        star.AddComponent<SphereCollider>().radius = 0.2f;
        ParticleSystem particle = star.AddComponent<ParticleSystem>();
        star.AddComponent<StarWord>().word = word;
        SelectStarOnClick select = star.AddComponent<SelectStarOnClick>();
        // One ParticleSystem is shared by SelectStarOnClick, DeselectStar and StarFade.
        select.particle = particle;
        select.initialStar = initial;
        select.starGen = generator;
        star.AddComponent<DeselectStar>().particle = particle;
        ConnectStar connect = star.AddComponent<ConnectStar>();
        connect.line = line;
        connect.starGen = generator;
        connect.requiresConnection = !initial;
        StarFade fade = star.AddComponent<StarFade>();
        fade.particle = particle;
        fade.doesNotFade = initial;
        return star;
    }

    /// <summary>A UI text at a screen position, its RectTransform as large as the text.</summary>
    static Text Label(GameObject parent, string name, string text, float x, float y, Color color)
    {
        GameObject go = new GameObject(name);
        // The RectTransform replaces the Transform that new GameObject added, so it exists before
        // any parenting or positioning.
        RectTransform rt = go.AddComponent<RectTransform>();
        if (parent != null)
            rt.SetParent(parent.transform);
        rt.position = new Vector3(x, y, 0f);
        Text label = go.AddComponent<Text>();
        label.text = text;
        label.color = color;
        // Sized only after the text is set, because the preferred width and height are measured
        // from that text.
        rt.rect = new Rect(0f, 0f, label.preferredWidth, label.preferredHeight);
        return label;
    }

    static GameObject Fading(GameObject parent, string name, string text, float x, float y, Color color)
    {
        Text label = Label(parent, name, text, x, y, color);
        label.gameObject.AddComponent<FadeText>().text = label;
        return label.gameObject;
    }
}
