// The start: with no Unity here, this console host does the engine's part and no more. It puts the
// scenes loading, menu and Play in the build's scene list, each made in code from the plainest
// objects the scripts look up or are wired to, loads loading, then turns typed commands into frames,
// taps and driving.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Water;

public static class Host
{
    /// <summary>
    /// Runs the start once, then hands each line of standard input to Run until ReadLine returns
    /// null at the end of input, which ends the host.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
            Run(line);
    }

    /// <summary>
    /// Registers each scene's builder under the name that LoadScene looks up, so a later LoadScene
    /// of menu or Play from a game script finds code to run.
    /// </summary>
    public static void Start()
    {
        SceneManager.buildScenes["loading"] = () => Make("Loading").AddComponent<Loading>();
        SceneManager.buildScenes["menu"] = Menu;
        SceneManager.buildScenes["Play"] = Play;
        // LoadScene only marks the scene as pending. The EndOfFrame call after it builds the
        // loading scene and runs Awake on its active scripts, so the scene exists before the first
        // command rather than only after the first frame of a wait.
        SceneManager.LoadScene("loading");
        EngineLoop.EndOfFrame();
    }

    /// <summary>wait S, tap NAME [ARG], drive NAME, show or gizmos.</summary>
    public static void Run(string line)
    {
        // Splits on spaces and drops empty entries, so doubled spaces don't matter. A blank line
        // gives no command and falls through every branch without a message.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.FirstOrDefault(), name = words.ElementAtOrDefault(1);
        // Parsing with the invariant culture reads 0.5 as half a second on any machine. A wait
        // with a missing or bad number is reported as unknown. Example: wait 1 runs Math.Round(1 /
        // 0.02) = 50 frames.
        if (command == "wait" && float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            EngineLoop.Run(seconds);
        else if (command == "tap" && name != null)
            Tap(name, words.ElementAtOrDefault(2));
        else if (command == "drive" && name != null)
            Drive(name);
        else if (command == "show")
            Show();
        else if (command == "gizmos")
            EngineLoop.DrawGizmos();
        else if (command != null)
            Console.WriteLine("unknown command: " + line);
    }

    /// <summary>What a button does: calls public NAME on the active script that has it.</summary>
    static void Tap(string name, string arg)
    {
        // DeclaredOnly limits taps to methods that the script's own class declares, so inherited
        // members such as StartCoroutine or print can't be called by name.
        BindingFlags own = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
        // Scripts are searched in object creation order, then component order. When two active
        // scripts declare the same name, the one made first wins.
        MonoBehaviour script = EngineLoop.ActiveScripts.FirstOrDefault(s => s.GetType().GetMethod(name, own) != null);
        if (script == null)
        {
            Console.WriteLine("no active script has " + name);
            return;
        }
        // An argument that parses as an int is passed as an int, and anything else as a string.
        // For example, 'tap NAME 3' passes 3, 'tap NAME red' passes "red", and no argument passes
        // none.
        object[] args = arg == null ? new object[0] : new[] { int.TryParse(arg, out int number) ? number : (object)arg };
        try
        {
            // DoNotWrapExceptions lets an exception from the method itself come out as it is, not
            // wrapped in TargetInvocationException. Only the two kinds caught below are reported;
            // any other ends Run with the exception.
            script.GetType().GetMethod(name, own).Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
        catch (Exception e) when (e is ArgumentException || e is TargetParameterCountException)
        {
            // An ArgumentException comes from a value of the wrong type, and a
            // TargetParameterCountException from a wrong number of arguments, as when NAME takes
            // one and none was given.
            Console.WriteLine($"{name} does not take '{arg}'");
        }
        // Ending the frame here makes a scene load asked for by the tapped method happen now,
        // before the next command, instead of at the end of the next frame run by wait.
        EngineLoop.EndOfFrame();
    }

    /// <summary>The bus reaches NAME: it is put there and meets its trigger or collider.</summary>
    static void Drive(string name)
    {
        // Find sees only objects active in the hierarchy, so a checkpoint still hidden can't be
        // driven to; the first active object with that name is used.
        GameObject bus = GameObject.Find("Bus"), target = GameObject.Find(name);
        if (!bus || !target)
        {
            Console.WriteLine("no bus or nothing active named " + name);
            return;
        }
        // Only the bus's own position moves. In this host a child's position does not follow its
        // parent, so objects under the bus keep theirs.
        bus.transform.position = target.transform.position;
        Collider collider = target.GetComponent<Collider>();
        // A trigger collider gets OnTriggerEnter with that collider. An object with no collider,
        // or a solid one, gets OnCollisionEnter with a Collision naming it. Either message goes to
        // every script on the bus that declares the method.
        if (collider && collider.isTrigger)
            bus.SendMessage("OnTriggerEnter", collider);
        else
            bus.SendMessage("OnCollisionEnter", new Collision(target));
        // As in Tap, ending the frame makes a load asked for on arrival happen at once.
        EngineLoop.EndOfFrame();
    }

    static void Show()
    {
        // Prints the loaded scene's name and the shared time and sound state first, then each
        // active root with its subtree.
        Console.WriteLine($"scene {EngineLoop.scene}, time scale {Time.timeScale}, volume {AudioListener.volume}, pause {AudioListener.pause}");
        // Only objects with no parent start a tree here. Children come through the recursive Show,
        // which leaves out inactive ones together with everything under them.
        foreach (GameObject root in EngineLoop.ActiveObjects.Where(o => o.transform.parent == null))
            Show(root, "  ");
    }

    /// <summary>An active object with its text, button state or texture, then its active children.</summary>
    static void Show(GameObject go, string indent)
    {
        if (!go || !go.activeSelf)
            return;
        string line = indent + go.name;
        // Escaping newlines keeps each object on one output line.
        if (go.GetComponent<Text>() is Text text)
            line += " \"" + text.text.Replace("\n", "\\n") + "\"";
        if (go.GetComponent<Button>() is Button button)
            line += " interactable " + button.interactable;
        // The null-conditional steps let an object without a renderer, a material or a _MainTex
        // texture print without a texture part.
        if (go.GetComponent<Renderer>()?.sharedMaterial?.GetTexture("_MainTex") is Texture texture)
            line += " texture " + texture.name;
        Console.WriteLine(line);
        for (int k = 0; k < go.transform.childCount; k++)
            Show(go.transform.GetChild(k).gameObject, indent + "  ");
    }

    /// <summary>
    /// Makes a named object with a tag, placed under parent (or at the root when parent is null)
    /// and set active or not. Every scene builder below uses it.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Builds the menu scene: one canvas with a levelSelection script, whose fields are wired to
    /// the panels, buttons, textures and bus made here.
    /// </summary>
    static void Menu()
    {
        GameObject canvas = Make("Canvas");
        levelSelection menu = canvas.AddComponent<levelSelection>();
        menu.main = Make("main", canvas);
        menu.mission = Make("mission", canvas, false);
        menu.levelsel = Make("levelsel", canvas, false);
        // Makes two level pages; only the first is active at start.
        menu.level = new[] { Make("level0", menu.levelsel), Make("level1", menu.levelsel, false) };
        menu.b = new Button[15];
        for (int n = 0; n < 15; n++)
        {
            // n / 8 puts buttons 0 to 7 on the first page and 8 to 14 on the second; for example,
            // b9 gets 9 / 8 = 1.
            menu.b[n] = Make("b" + n, menu.level[n / 8]).AddComponent<Button>();
            // Only b0 starts interactable.
            menu.b[n].interactable = n == 0;
        }
        menu.Back_B = Make("Back_B", menu.levelsel, false);
        menu.Next_B = Make("Next_B", menu.levelsel);
        menu.SoundOn = Make("SoundOn", canvas);
        menu.SoundOff = Make("SoundOff", canvas, false);
        menu.PaintPanel = Make("PaintPanel", canvas, false);
        menu.loding = Make("loding", canvas, false);
        // Makes four textures named by colour. The bus material starts with the first, yellow, as
        // its _MainTex.
        menu.tex = new[] { "yellow", "blue", "red", "green" }.Select(color => new Texture { name = color }).ToArray();
        menu.BusMaterial = new Material { name = "BusMaterial" };
        menu.BusMaterial.SetTexture("_MainTex", menu.tex[0]);
        // The bus here is an inactive root object carrying only a renderer with that material, so
        // Find can't see it while it stays inactive.
        menu.Bus = Make("Bus", null, false);
        menu.Bus.AddComponent<Renderer>().sharedMaterial = menu.BusMaterial;
    }

    /// <summary>A passenger standing at start, with two waypoints to walk along.</summary>
    static GameObject Passenger(string name, GameObject parent, bool active, Vector3 start)
    {
        GameObject passenger = Make(name, parent, active);
        passenger.transform.position = start;
        passenger.AddComponent<Animator>();
        // The waypoints are children of the passenger, but their positions are set as world points
        // and don't follow it. Start (5, 0, 50) gives (1, 0, 50) for the first and (1, 0, 48) for
        // the second.
        Transform first = Make("Waypoint1", passenger).transform, second = Make("Waypoint2", passenger).transform;
        first.position = start + new Vector3(-4, 0, 0);
        second.position = start + new Vector3(-4, 0, -2);
        passenger.AddComponent<PassengerMoveAndSit>().Waypoints = new[] { first, second };
        return passenger;
    }

    /// <summary>
    /// Builds the play scene: the pause canvas and its panels, fifteen hidden levels each with a
    /// start, checkpoints and two children, then water, traffic, a pedestrian, a path, and last the
    /// bus with GamePlay wired to them.
    /// </summary>
    static void Play()
    {
        // The pause canvas comes before the bus, so that GamePlay.Start runs last and its freeze stands.
        GameObject canvas = Make("Canvas");
        PauseGame pause = canvas.AddComponent<PauseGame>();
        GameObject playPanel = Make("PlayPanel", canvas);
        pause.P = Make("P", playPanel).AddComponent<Button>();
        pause.Paused = Make("Paused", canvas, false);
        GameObject instructionPanel = Make("InstructionPanel", canvas), levelCompletePanel = Make("LevelCompletePanel", canvas, false);

        GameObject[] levels = new GameObject[15];
        Transform[] starts = new Transform[15];
        // Levels listed here get CheckPoint2-tagged points. Level 0 gets CheckPoints and every
        // other level gets CheckPoint1.
        int[] dropOff = { 2, 4, 7, 10, 13 };
        for (int n = 0; n < 15; n++)
        {
            levels[n] = Make("Level" + n, null, false);
            starts[n] = Make("Start", levels[n]).transform;
            starts[n].position = new Vector3(100 * n, 0, 0);
            GameObject points = Make("CheckPoints", levels[n]);
            string kind = n == 0 ? "CheckPoints" : dropOff.Contains(n) ? "CheckPoint2" : "CheckPoint1";
            for (int k = 1; k <= 3; k++)
            {
                // Of the three points only P1 starts active, and P3 always carries the EndPoint
                // tag instead of the level's kind.
                GameObject point = Make("P" + k, points, k == 1, k == 3 ? "EndPoint" : kind);
                // Points sit 50 apart along x from the level's start. For example, level 2 has its
                // start at (200, 0, 0) and its P3 at (300, 0, 50).
                point.transform.position = new Vector3(100 * n + 50 * (k - 1), 0, 50);
                // The trigger collider makes Drive deliver OnTriggerEnter to the bus for each
                // point.
                point.AddComponent<Collider>().isTrigger = true;
                point.AddComponent<checkpoint_rotation>();
            }
            GameObject children = Make("Child", levels[n]);
            // Each level gets two children, with only Child0 active. Each stands 5 units past the
            // matching point along x, so Child0 of level 2 starts at (205, 0, 50).
            for (int c = 0; c < 2; c++)
                Passenger("Child" + c, children, c == 0, new Vector3(100 * n + 50 * c + 5, 0, 50));
        }

        // The Water tag and a trigger collider mean that driving here sends OnTriggerEnter.
        GameObject water = Make("Water", null, true, "Water");
        water.AddComponent<Collider>().isTrigger = true;
        Material waves = new Material { name = "Water" };
        waves.SetVector("WaveSpeed", new Vector4(19, 9, -16, -7));
        waves.SetFloat("_WaveScale", 0.1f);
        water.AddComponent<Renderer>().sharedMaterial = waves;
        water.AddComponent<WaterBasic>();
        // With a solid collider and the TrafficCar tag, driving here sends OnCollisionEnter with a
        // Collision naming the car.
        GameObject car = Make("TrafficCar", null, true, "TrafficCar");
        car.AddComponent<Collider>();
        TSAntiRollBar antiRollBar = car.AddComponent<TSAntiRollBar>();
        antiRollBar.wheel1 = Make("Wheel1", car).AddComponent<TSSimpleCar_Wheel>();
        antiRollBar.wheel2 = Make("Wheel2", car).AddComponent<TSSimpleCar_Wheel>();
        GameObject pedestrian = Make("Pedestrian");
        pedestrian.AddComponent<PedestrianController>();
        pedestrian.AddComponent<TSTrafficAI>();
        pedestrian.AddComponent<Rigidbody>();
        pedestrian.AddComponent<Animator>();
        GameObject path = Make("Path");
        path.AddComponent<PathShow>();
        // Places three child nodes 40 apart along z: (0, 0, 0), (0, 0, 40) and (0, 0, 80).
        for (int k = 0; k < 3; k++)
            Make("Node" + k, path).transform.position = new Vector3(0, 0, 40 * k);

        GameObject bus = Make("Bus");
        bus.AddComponent<Rigidbody>();
        bus.AddComponent<AudioListener>();
        GamePlay play = bus.AddComponent<GamePlay>();
        // Player and GamePlay get the same array of fifteen starts, one per level.
        bus.AddComponent<Player>().PlayerStartingPoint = play.PlayerStartingPoint = starts;
        play.Level = levels;
        // Level n gets 120 + 10n, so level 0 gets 120 and level 14 gets 260.
        play.SetLevelTime = Enumerable.Range(0, 15).Select(n => 120 + 10 * n).ToArray();
        play.PlayPanel = playPanel;
        play.TimerText = Make("TimerText", playPanel).AddComponent<Text>();
        play.CheckText = Make("CheckText", playPanel).AddComponent<Text>();
        play.ster = Make("ster", playPanel);
        play.tillt = Make("tillt", playPanel, false);
        play.InstructionPanel = instructionPanel;
        play.InsText = Make("InsText", instructionPanel).AddComponent<Text>();
        play.LevelCompletePanel = levelCompletePanel;
        play.NextBtn = Make("NextBtn", levelCompletePanel);
        play.GameOverPanel = Make("GameOverPanel", canvas, false);
        play.Col = Make("Col", canvas, false);
        play.Arrow = Make("Arrow", bus);
        play.BusCamera = Make("BusCamera", bus, false);
        play.BusGate = Make("BusGate", bus);
        play.BusGate.AddComponent<Animator>();
        play.FinalPos = Make("FinalPos", bus).transform;
        play.FinalPassanger2 = Passenger("FinalPassanger2", bus, false, new Vector3());
        // The fourteen fake passengers and the three final ones are inactive children of the bus.
        play.PassangersFake = Enumerable.Range(0, 14).Select(n => Make("PassangersFake" + n, bus, false)).ToArray();
        play.FinalPassanger = Enumerable.Range(0, 3).Select(n => Make($"FinalPassanger[{n}]", bus, false)).ToArray();
        foreach (GameObject passenger in play.FinalPassanger)
            passenger.AddComponent<Animator>();
    }
}
