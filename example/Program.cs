// The host's part for the game in src/: builds each scene in code as its scene file would, runs
// the frames on the engine stand-in, and takes typed commands, one a line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Commands and frames share the engine's static state, so Start has to run before the first
/// command; the tests call it once per play.
/// </summary>
public static class Program
{
    /// <summary>
    /// Returned in place of a status for any command that fails to parse or to find its target; an
    /// exception thrown inside a script method is not caught and ends the run.
    /// </summary>
    const string Usage = "usage: click METHOD [N] | touch X Y [FRAMES] | key Escape|Fire2 [FRAMES] | hit A B | tilt DEG | wait N";

    public static void Main()
    {
        Console.WriteLine(Start());
        string line;
        // Prints one status line per command and stops once a script has called Application.Quit
        // or input ends.
        while (!Application.quitAsked && (line = Console.ReadLine()) != null)
            Console.WriteLine(Run(line));
    }

    // A fresh run: no saved preferences or ad requests, time running, MainMenu after one frame.
    public static string Start()
    {
        PlayerPrefs.DeleteAll();
        AdsManager.requests.Clear();
        Time.timeScale = 1;
        Application.quitAsked = false;
        // Load calls build for scene 0 and then Awake on the active scripts, so the hook has to be
        // set first.
        Engine.build = Build;
        Engine.Load(0);
        // That frame calls each script's Start, so the first status already shows the menu as set
        // up.
        return Frames(1);
    }

    public static string Run(string line)
    {
        // Extra spaces are dropped; an empty line leaves w empty, so w[0] throws and the usage
        // comes back.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        try
        {
            switch (w[0])
            {
                case "click":
                    // DeclaredOnly skips inherited methods such as Invoke or StartCoroutine, so
                    // only a script's own public method matches; objects are searched in creation
                    // order, hidden ones too, and no match makes First throw.
                    MonoBehaviour script = Engine.objects.SelectMany(o => o.GetComponents<MonoBehaviour>())
                        .First(b => b.GetType().GetMethod(w[1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) != null);
                    // Every further word is passed as an int, so click Link 3 calls Link(3); a
                    // wrong count or a non-number throws and gives the usage.
                    script.GetType().GetMethod(w[1]).Invoke(script, w.Skip(2).Select(n => (object)int.Parse(n)).ToArray());
                    break;
                case "touch":
                    frames = w.Length > 3 ? int.Parse(w[3]) : 1;
                    // X and Y are fractions of the 1280 by 720 screen: touch 0.85 0.9 holds the
                    // finger at (1088, 648) for all FRAMES, while down is cleared after the first,
                    // so a Button fires once and a RepeatButton every frame.
                    Input.touch = new Vector3(Parse(w[1]) * Screen.width, Parse(w[2]) * Screen.height, 0);
                    Input.down = true;
                    break;
                case "key":
                    // Input matches only these names, Escape through GetKeyDown and Fire2 through
                    // GetButton.
                    if (w[1] != "Escape" && w[1] != "Fire2") throw new FormatException();
                    frames = w.Length > 2 ? int.Parse(w[2]) : 1;
                    Input.held = w[1];
                    Input.down = true;
                    break;
                case "hit":
                    // Calls OnTriggerEnter on each script of A with B's Collider, or null if B has
                    // none; a missing A or B throws and gives the usage.
                    GameObject.Find(w[1]).SendMessage("OnTriggerEnter", GameObject.Find(w[2]).GetComponent<Collider>());
                    break;
                case "tilt":
                    // Sets the car's roll directly; with frames 0 no frame runs, so the next
                    // command's frame is the first to see the angle.
                    GameObject.Find("car").GetComponent<Transform>().eulerAngles.z = Parse(w[1]);
                    frames = 0;
                    break;
                case "wait":
                    frames = int.Parse(w[1]);
                    break;
                default:
                    throw new FormatException();
            }
        }
        catch (Exception e) when (!(e is TargetInvocationException))
        {
            return Usage;
        }
        // Outside the try, so a command that failed runs no frame.
        return Frames(frames);
    }

    // Runs the frames, and the first frame of a level that the last one loaded, as a player sees
    // a scene only once it has run.
    static string Frames(int count)
    {
        bool loaded = false;
        // A frame that loads a level keeps the loop going past count, so the new scene's Start and
        // first Update and OnGUI run too; with count 1, a click that loads car runs two frames.
        for (int i = 0; (i < count || loaded) && !Application.quitAsked; i++)
        {
            loaded = Engine.Frame();
            // A press counts only in the frame it went down.
            Input.down = false;
        }
        Input.held = null;
        Input.touch = null;
        return Status();
    }

    // The scene, time and sound, the objects showing, what each one shows or does, and what the
    // GUI drew in the last frame.
    static string Status()
    {
        List<string> parts = new List<string> { "scene " + Engine.levels[Application.loadedLevel], "timeScale " + Show(Time.timeScale),
            "paused " + AudioListener.pause, "showing " + string.Join(" ", Engine.objects.Where(o => o.activeSelf).Select(o => o.name)) };
        foreach (GameObject o in Engine.objects)
            foreach (Component c in o.GetComponents<Component>())
            {
                // Components of hidden objects are listed too; a hinge shows only while its motor
                // is on, and a rigidbody shows the relative and then the world z torque.
                string value = c is Text t ? "\"" + t.text + "\"" : c is Slider s ? Show(s.value)
                    : c is HingeJoint j ? (j.useMotor ? "motor " + Show(j.motor.targetVelocity) : null)
                    : c is Rigidbody r ? "torque " + Show(r.relativeTorque.z) + " " + Show(r.torque.z)
                    : c is ParticleEmitter p ? "particles " + Show(p.maxSize) : c is AudioSource a ? "volume " + Show(a.volume) : null;
                if (value != null) parts.Add(o.name + " " + value);
            }
        // Each GUI draw as its name and rect, such as clockFG(x,y,w,h).
        parts.Add("drew " + string.Join(" ", GUI.drawn.Select(d =>
            d.Item1 + "(" + string.Join(",", new[] { d.Item2.x, d.Item2.y, d.Item2.width, d.Item2.height }.Select(Show)) + ")")));
        return string.Join(" | ", parts);
    }

    /// <summary>
    /// Invariant culture, so 0.85 parses the same under any machine locale.
    /// </summary>
    static float Parse(string number) { return float.Parse(number, CultureInfo.InvariantCulture); }
    /// <summary>
    /// At most three decimals: 0.99900001 shows as 0.999, and 1 as 1.
    /// </summary>
    static string Show(float number) { return number.ToString("0.###", CultureInfo.InvariantCulture); }

    /// <summary>
    /// Called by Engine.Load with the level's name; the order objects are made here is the order
    /// their scripts get calls and the order GameObject.Find searches.
    /// </summary>
    static void Build(string scene)
    {
        if (scene == "MainMenu")
        {
            MainMenu menu = Add<MainMenu>("Menu");
            menu.MainPanel = new GameObject("MainPanel");
            menu.ExitPanel = new GameObject("ExitPanel");
            menu.loadingPanel = new GameObject("loadingPanel");
            menu.HelpPanel = new GameObject("HelpPanel");
            menu.soundOn = new GameObject("soundOn");
            menu.soundOff = new GameObject("soundOff");
            menu.Button = menu.gameObject.AddComponent<AudioSource>();
        }
        else if (scene == "car")
        {
            CarControl car = Add<CarControl>("car");
            car.gameObject.tag = "Collider";
            car.gameObject.AddComponent<Rigidbody>();
            car.soud = car.gameObject.AddComponent<AudioSource>();
            car.PE = car.gameObject.AddComponent<ParticleEmitter>();
            car.LeftWheel = new GameObject("LeftWheel");
            car.LeftWheel.AddComponent<HingeJoint>();
            car.RightWheel = new GameObject("RightWheel");
            car.RightWheel.AddComponent<HingeJoint>();
            car.coin = new GameObject("coin").AddComponent<Text>();
            car.petrolBar = new GameObject("petrol").AddComponent<Slider>();
            // The bar starts full; Slider clamps it to 0..1.
            car.petrolBar.value = 1;
            car.gameover = Hidden("gameover");
            car.gamewin = Hidden("gamewin");
            Add<culti>("roof").gameoverr = car;
            // A bare object with only the Collider added below, for hit to pass as B.
            new GameObject("_collider");
            Add<Coins>("coin1");
            Add<Coins>("coin2");
            Add<fuel>("fuel").fueel = car;
            Add<gamewin>("finish").gamewinn = car;
            // Runs after every named object exists, as Find gives null for a missing name.
            foreach (string solid in new[] { "car", "roof", "_collider", "coin1", "coin2", "fuel", "finish" })
                GameObject.Find(solid).AddComponent<Collider>();
            gameManager manager = Add<gameManager>("gameManager");
            manager.PausePanel = Hidden("PausePanel");
            // The very objects the car holds, so either script showing one shows the same panel.
            manager.LosePanel = car.gameover;
            manager.WinPanel = car.gamewin;
            manager.loadingPanel = Hidden("loadingPanel");
            manager.pausehide = car;
            pausee pauseButton = Add<pausee>("PauseButton");
            pauseButton.pause = manager.PausePanel;
            pauseButton.pausehide = pauseButton.fail = car;
        }
        else
        {
            // Any other name, here level2.
            GamePlay play = Add<GamePlay>("GamePlay");
            play.gameObject.AddComponent<AudioSource>();
            play.steer = Hidden("steer");
            play.st = Hidden("st");
        }
    }

    // A new object with the script T, its art fields given blanks named after the field.
    static T Add<T>(string name) where T : Component, new()
    {
        T script = new GameObject(name).AddComponent<T>();
        // Public fields, static ones too, of the four art types get a blank; other fields keep
        // their default and are wired by Build.
        foreach (FieldInfo f in typeof(T).GetFields())
        {
            object blank = f.FieldType == typeof(Texture) ? new Texture() : f.FieldType == typeof(AudioClip) ? new AudioClip()
                : f.FieldType == typeof(GUIStyle) ? new GUIStyle()
                : f.FieldType == typeof(GUISkin) ? new GUISkin { customStyles = Enumerable.Range(0, 7).Select(i => new GUIStyle()).ToArray() } : null;
            // Textures and clips carry the field's name, which DrawTexture reports in the status's
            // drew list; GUIStyle is no Object and stays unnamed.
            if (blank is UnityEngine.Object art) art.name = f.Name;
            if (blank != null) f.SetValue(script, blank);
        }
        return script;
    }

    static GameObject Hidden(string name)
    {
        GameObject o = new GameObject(name);
        // Starts inactive: left out of showing, and of script calls had it any, until a script
        // calls SetActive(true).
        o.SetActive(false);
        return o;
    }
}
