// The host's part that Unity plays on a phone: builds the menu and game scenes in code, runs the frames and plays typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Printed once at start and again for any command whose first word is not recognised,
    /// including an empty line.
    /// </summary>
    const string Usage = "Commands: click NAME | stick Left|Right X Y | key Escape | wait SECONDS";
    public const string StoreAddress = "https://play.google.com/store/apps/details?id=com.example.zombies";
    /// <summary>
    /// Set by Application.quitting through the static constructor and cleared by Start; both Main's
    /// read loop and the frame loop in Run stop as soon as it is true.
    /// </summary>
    public static bool quit;
    /// <summary>
    /// The UI root of whichever scene was built last; each scene builder replaces it, and OnCanvas
    /// compares against it to keep UI objects out of the world list in Screen.
    /// </summary>
    static GameObject canvas;

    static Program()
    {
        Application.quitting += () => quit = true;
    }

    static void Main(string[] args)
    {
        // Any command-line argument turns progressiveLook on, which builds games with
        // ContinuousRightController false.
        Start(args.Length > 0);
        Console.WriteLine(Usage);
        Console.Write(Screen());
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Run(line);
            Console.Write(Screen());
        }
    }

    // Starts the program afresh at the menu; with progressiveLook, Continuous Right Controller is unticked.
    public static void Start(bool progressiveLook)
    {
        // Reset also destroys objects kept by DontDestroyOnLoad, so calling Start a second time,
        // as the tests do, begins without leftovers from the earlier run.
        Engine.Reset();
        quit = false;
        SceneManager.scenes[0] = Menu;
        // The lambda negates progressiveLook each time the game scene loads, so Start(true) gives
        // ContinuousRightController false and Start(false) gives true.
        SceneManager.scenes[1] = () => Game(!progressiveLook);
        SceneManager.LoadScene(0);
        // LoadScene builds the menu at once, but its components get Awake and Start only inside a
        // frame, so this first frame makes the menu usable before the first command.
        Engine.Frame();
    }

    static void Menu()
    {
        new GameObject("AdManager").AddComponent<AdManager>();
        canvas = new GameObject("Canvas");
        var menu = Ui<LoadScene>("Menu", canvas);
        menu.highscore = Ui<Text>("Highscore", canvas);
        Button("Play", canvas, () => menu.Play(1));
        Button("Exit", canvas, menu.Exit);
        Button("Rate", canvas, () => menu.OpenGPLink(StoreAddress));
        var tip = Ui<Text>("Tip", canvas);
        tip.text = "Tip: scope in, then shoot the zombies";
        // Button gets no actions here, so testScript.Click is the only listener; the tests expect
        // clicking OK to remove the tip from the screen's texts.
        var ok = Button("OK", canvas).AddComponent<testScript>();
        ok.text = tip.gameObject;
        ok.GetComponent<Button>().onClick.AddListener(ok.Click);
    }

    static void Game(bool continuousLook)
    {
        new GameObject("Main Camera").AddComponent<FollowCamera>();
        var game = new GameObject("GameController").AddComponent<GameController>();
        var ui = game.gameObject.AddComponent<UIController>();
        canvas = new GameObject("Canvas");
        // The order matters: Mover takes sticks[0] as the left controller and sticks[1] as the
        // right, and Run finds them by the names Left and Right followed by Stick.
        var sticks = new[] { Ui<SimpleTouchController>("LeftStick", canvas), Ui<SimpleTouchController>("RightStick", canvas) };
        game.player = Mover("Soldier", "Player", sticks, continuousLook);
        game.player.AddComponent<Animator>();
        game.player.AddComponent<PlayerController>();
        var gun = game.player.AddComponent<Gun>();
        game.tank = Mover("Tank", "Tank", sticks, continuousLook);
        game.tank.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
        game.tank.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 4f);
        game.tank.SetActive(false);

        // Prefab objects are inactive, so FindObjectsOfType and the frame messages skip them;
        // Instantiate copies their components onto a new, active object.
        var zombie = Prefab<PathFindingEnemy>("Zombie");
        zombie.tag = "Enemy";
        zombie.deathDistance = 1f;
        zombie.bonus = 0.25f;
        zombie.gameObject.AddComponent<NavMeshAgent>().speed = 3f;
        // While the Attack_11 clip plays, Attack is sent to the zombie once per one-second loop of
        // the clip.
        zombie.gameObject.AddComponent<Animation>().AddEvent("Attack_11", "Attack");
        zombie.gameObject.AddComponent<BoxCollider>();
        game.zombies = new[] { zombie.gameObject };
        var bullet = Prefab<Bullet>("Bullet").gameObject;
        bullet.AddComponent<BoxCollider>().size = new Vector3(0.05f, 0.05f, 0.05f);
        // Gun's bullet field is not public, so it is set by reflection; if that field is renamed,
        // GetField returns null and SetValue throws NullReferenceException.
        typeof(Gun).GetField("bullet", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(gun, bullet);
        game.explosion = Prefab<DestroyByTime>("Explosion").gameObject;
        // Four spawn points at 20 units from the origin on the ground; the tests expect the first
        // zombie to appear 20 units from the soldier.
        game.spawnPositions = new[] { (20f, 0f), (-20f, 0f), (0f, 20f), (0f, -20f) }.Select(p => Point("Spawn", p.Item1, p.Item2)).ToArray();
        foreach (var (x, z) in new[] { (10f, 10f), (-10f, 10f), (0f, -12f) }) Point("ExplosionPoint", x, z).tag = "Explosion";

        game.hpText = Ui<Text>("HP", canvas);
        game.killsText = Ui<Text>("Kills", canvas);
        game.ultimateBar = Ui<Slider>("UltimateBar", canvas);
        game.scopeImage = Ui<Image>("ScopeImage", canvas);
        game.scopeImage.enabled = false;
        game.shootButton = Button("Shoot", canvas, gun.Shoot);
        game.ultimateButton = Button("Ultimate", canvas, game.DoUltimate);
        game.scopeButton = Button("Scope", canvas, game.Scope);
        game.unscopeButton = Button("Unscope", canvas, game.Unscope);
        // At the start only Scope is shown; Shoot, Ultimate and Unscope stay hidden until the game
        // controller shows them.
        game.shootButton.SetActive(false);
        game.ultimateButton.SetActive(false);
        game.unscopeButton.SetActive(false);
        ui.pausePanel = Ui<Transform>("PausePanel", canvas).gameObject;
        // Listeners run in the order given, so OnResume runs before SetTimeScale(1).
        Button("Resume", ui.pausePanel, () => ui.OnResume(false), () => ui.SetTimeScale(1f));
        Button("Exit", ui.pausePanel, () => ui.OnExit(0));
        // Inside a hidden panel, buttons are inactive in the hierarchy, so click cannot find them
        // and Screen does not list them.
        ui.pausePanel.SetActive(false);
        ui.gameOverPanel = Ui<Transform>("GameOverPanel", canvas).gameObject;
        Button("Replay", ui.gameOverPanel, () => ui.OnReplay(1), () => ui.SetTimeScale(1f));
        Button("Exit", ui.gameOverPanel, () => ui.OnExit(0));
        ui.gameOverPanel.SetActive(false);
    }

    static GameObject Mover(string name, string tag, SimpleTouchController[] sticks, bool continuousLook)
    {
        var mover = new GameObject(name) { tag = tag }.AddComponent<PlayerMoveController>();
        mover.leftController = sticks[0];
        mover.rightController = sticks[1];
        mover.ContinuousRightController = continuousLook;
        mover.damping = 0.1f;
        return mover.gameObject;
    }

    static T Prefab<T>(string name) where T : Component
    {
        var prefab = new GameObject(name).AddComponent<T>();
        prefab.gameObject.SetActive(false);
        return prefab;
    }

    static Transform Point(string name, float x, float z)
    {
        var point = new GameObject(name).transform;
        point.position = new Vector3(x, 0f, z);
        return point;
    }

    static T Ui<T>(string name, GameObject parent) where T : Component
    {
        var element = new GameObject(name);
        element.transform.parent = parent.transform;
        // The GameObject constructor already adds a RectTransform, so Ui<Transform> returns that
        // one instead of adding a second transform.
        return element.GetComponent<T>() ?? element.AddComponent<T>();
    }

    static GameObject Button(string name, GameObject parent, params Action[] onClick)
    {
        var button = Ui<Button>(name, parent);
        foreach (var call in onClick) button.onClick.AddListener(call);
        return button.gameObject;
    }

    // Plays one typed command, running at least one frame.
    public static void Run(string line)
    {
        // RemoveEmptyEntries tolerates extra spaces; on a blank line FirstOrDefault gives null,
        // which falls to the default case.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // InvariantCulture makes "0.5" parse the same way in every locale.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        int frames = 1;
        try
        {
            switch (words.FirstOrDefault())
            {
                case "click":
                    var button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == words[1]);
                    if (button) button.onClick.Invoke();
                    else Console.WriteLine("No button " + words[1] + " on screen.");
                    break;
                case "stick":
                    var stick = Object.FindObjectsOfType<SimpleTouchController>().FirstOrDefault(s => s.name == words[1] + "Stick");
                    if (stick) stick.Touch(new Vector2(Number(2), Number(3)));
                    else Console.WriteLine("No stick " + words[1] + " on screen.");
                    break;
                case "key":
                    // The key is held for exactly one frame and then released; the return skips
                    // the frame loop below, so no extra frame runs.
                    Input.held = Enum.Parse<KeyCode>(words[1]);
                    Engine.Frame();
                    Input.held = null;
                    return;
                case "wait":
                    // Seconds become 0.02-second frames, rounded and never fewer than one: wait
                    // 2.1 gives 105 frames. While Time.timeScale is 0, these frames run but game
                    // time does not move.
                    frames = Math.Max(1, (int)Math.Round(Number(1) / 0.02f));
                    break;
                default:
                    Console.WriteLine(Usage);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            Console.WriteLine("Not understood: " + line);
        }
        for (int i = 0; i < frames && !quit; i++) Engine.Frame();
    }

    // What a person sees: the game time, the UI on screen, and each object in the world.
    public static string Screen()
    {
        var screen = new StringBuilder($"--- time {Time.time:0.00} s\n");
        foreach (var text in Object.FindObjectsOfType<Text>()) screen.Append(text.text + "\n");
        foreach (var bar in Object.FindObjectsOfType<Slider>()) screen.Append($"{bar.name}: {bar.value:0.00}\n");
        foreach (var image in Object.FindObjectsOfType<Image>().Where(i => i.enabled)) screen.Append(image.name + "\n");
        screen.Append("Buttons: " + string.Join(", ", Object.FindObjectsOfType<Button>().Select(b => b.name)) + "\n");
        // World objects are those with a Behaviour that are not under the canvas, so objects with
        // only a transform, such as spawn points, are left out.
        foreach (var t in Object.FindObjectsOfType<Transform>().Where(t => t.GetComponent<Behaviour>() != null && !OnCanvas(t)))
        {
            // Gives the first of the three clip names that the object's Animation is playing, or
            // null when it has no Animation; TrimEnd then removes the trailing space.
            var clip = new[] { "Walk_1", "Attack_11", "Dead_2_Falling_Back" }.FirstOrDefault(t.GetComponent<Animation>() is Animation a ? a.IsPlaying : _ => false);
            screen.Append($"  {t.name} at {t.position} heading {t.rotation.eulerAngles.y:0} {clip}".TrimEnd() + "\n");
        }
        var camera = Object.FindObjectOfType<FollowCamera>();
        if (camera && camera.target) screen.Append("The camera follows " + camera.target.name + "\n");
        return screen.ToString();
    }

    /// <summary>
    /// Walks up through the parents and returns true once one of them is the current canvas;
    /// reaching a null parent gives false.
    /// </summary>
    static bool OnCanvas(Transform t) => t && (t == canvas.transform || OnCanvas(t.parent));
}
