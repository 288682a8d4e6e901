// Example host: does the Unity player's part for this game on the stand-ins in stubs/. Unity's scene
// files are not part of this project, so the two scenes are built here in code, and the game is
// played from commands typed one a line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Seconds of game time per frame before timeScale; Frames turns a duration into a count of
    /// these steps, so "wait 1" runs 50 frames.
    /// </summary>
    const float Frame = 0.02f;

    public static void Main(string[] args)
    {
        // Commands come from standard input, one per line, until the input ends.
        Run(args, Console.In);
    }

    /// <summary>
    /// Starts the player as Windows, or as Android with the argument "android", loads scene 0 and
    /// plays the commands until their end or until the game quits.
    /// </summary>
    public static void Run(string[] args, TextReader commands)
    {
        // The platform is Android when any argument equals "android", otherwise Windows.
        Application.platform = args.Contains("android") ? RuntimePlatform.Android : RuntimePlatform.WindowsPlayer;
        // These statics outlive every scene load, so they are set here before scene 0 is built.
        Application.quitRequested = false;
        Time.timeScale = 1;
        Advertisement.ready = true;
        Advertisement.nextResult = ShowResult.Finished;
        // PlayerPrefs rereads this file on every GetInt and rewrites it on every SetInt, so values
        // saved by an earlier run carry over.
        PlayerPrefs.path = "playerprefs.txt";
        // The ball is made as a prefab: Resources.Add takes it out of the scene, so it gets no
        // Start or Update, and each copy made by Instantiate is named "Ball(Clone)", the name the
        // enter command looks for.
        GameObject ball = new GameObject("Ball");
        ball.AddComponent<Ball>();
        ball.AddComponent<Collider>();
        Resources.Add("Ball", ball);
        // LoadScene(n) calls entry n, so 0 builds the menu and 1 builds the game.
        SceneManager.scenes = new List<Action> { BuildMenu, BuildGame };
        SceneManager.LoadScene(0);
        // One frame runs Start on the menu's behaviours before any command is read.
        Engine.Step(Frame);
        string line;
        // quitRequested is checked before each read, so no line after a quit is played.
        while (!Application.quitRequested && (line = commands.ReadLine()) != null)
        {
            Play(line);
        }
    }

    /// <summary>
    /// Plays one command line.
    /// </summary>
    public static void Play(string line)
    {
        // Empty entries are dropped, so extra spaces are allowed; a blank line gives the command
        // "" and ends as an unknown command.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        // Each command needs an exact word count; any other count falls through to "unknown
        // command".
        if (command == "wait" && words.Length == 2)
        {
            Frames(Number(words[1]));
        }
        else if (command == "key" && words.Length == 3)
        {
            // The key is held for the given seconds; Clear then releases every held key.
            // Input.GetKey(KeyCode.Escape) looks for "escape".
            Input.keysHeld.Add(words[1]);
            Frames(Number(words[2]));
            Input.keysHeld.Clear();
        }
        else if (command == "touch" && words.Length == 6)
        {
            // One touch in the Moved phase, with position and delta in pixels, is held for the
            // given seconds and then removed.
            Touch touch = new Touch();
            touch.position = new Vector2(Number(words[1]), Number(words[2]));
            touch.deltaPosition = new Vector2(Number(words[3]), Number(words[4]));
            touch.phase = TouchPhase.Moved;
            Input.touches = new Touch[] { touch };
            Frames(Number(words[5]));
            Input.touches = new Touch[0];
        }
        else if (command == "click" && words.Length == 2)
        {
            // The first object with that name is found, hidden ones included; Button.Click refuses
            // when the button isn't interactable or it or a parent is inactive.
            GameObject target = SceneManager.objects.FirstOrDefault(o => o.name == words[1]);
            Button button = target == null ? null : target.GetComponent<Button>();
            if (button == null || !button.Click())
            {
                Console.WriteLine(words[1] + " can't be pressed");
            }
            // A frame runs whether or not the press took effect.
            Engine.Step(Frame);
        }
        else if (command == "enter" && words.Length == 2)
        {
            // The host's stand-in for physics: the ball touches the trigger with that tag.
            GameObject ball = SceneManager.objects.FirstOrDefault(o => o.name == "Ball(Clone)");
            // The first object with that tag is used; BuildGame makes one each for Hole, End and
            // Next.
            GameObject trigger = SceneManager.objects.FirstOrDefault(o => o.tag == words[1]);
            if (ball != null && trigger != null)
            {
                // Each behaviour of the ball gets OnTriggerEnter with the trigger's Collider. When
                // no ball or trigger exists nothing is sent, but the frame still runs.
                ball.SendMessage("OnTriggerEnter", trigger.GetComponent<Collider>());
            }
            Engine.Step(Frame);
        }
        else if (command == "ad" && words.Length == 2 && new string[] { "finished", "skipped", "failed" }.Contains(words[1]))
        {
            Advertisement.ready = true;
            // The parse ignores case, so "skipped" gives ShowResult.Skipped; ready is set again,
            // which undoes an earlier "ad none".
            Advertisement.nextResult = Enum.Parse<ShowResult>(words[1], true);
        }
        else if (command == "ad" && words.Length == 2 && words[1] == "none")
        {
            // Advertisement.IsReady then answers false until a later ad command names a result.
            Advertisement.ready = false;
        }
        else if (command == "focus" && words.Length == 2 && (words[1] == "off" || words[1] == "on"))
        {
            // The list is copied because a handler may destroy objects or load a scene, and
            // changing the list during the foreach would throw. "off" sends true, meaning the game
            // is paused.
            foreach (GameObject gameObject in SceneManager.objects.ToList())
            {
                gameObject.SendMessage("OnApplicationPause", words[1] == "off");
            }
            Engine.Step(Frame);
        }
        else if (command == "show" && words.Length == 1)
        {
            // show prints the state and runs no frame.
            Show();
        }
        else
        {
            Console.WriteLine("unknown command");
        }
    }

    static float Number(string word)
    {
        // The invariant culture reads "0.5" with a dot whatever the system locale; text that isn't
        // a number throws, and Play doesn't catch it.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static void Frames(float seconds)
    {
        // The count is rounded, so 0.5 seconds gives 25 frames and a zero or negative time gives
        // none; the loop also stops as soon as the game quits.
        for (int i = (int)Math.Round(seconds / Frame); i > 0 && !Application.quitRequested; i--)
        {
            Engine.Step(Frame);
        }
    }

    static void Show()
    {
        CultureInfo c = CultureInfo.InvariantCulture;
        Console.WriteLine("scene " + SceneManager.loadedScene + " timeScale " + Time.timeScale.ToString(c));
        foreach (GameObject o in SceneManager.objects)
        {
            Vector3 p = o.transform.position;
            // rotz is the quaternion's z component, not degrees: a 90° turn about z shows 0.707
            // (sin 45°). Only the x scale is shown, and "hidden" means the object or any parent is
            // inactive.
            string line = string.Format(c, "{0} {1} pos={2:0.00},{3:0.00},{4:0.00} rotz={5:0.000} scale={6:0.00}",
                o.name, o.activeInHierarchy ? "shown" : "hidden", p.x, p.y, p.z, o.transform.rotation.z, o.transform.localScale.x);
            Text text = o.GetComponent<Text>();
            Button button = o.GetComponent<Button>();
            Image image = o.GetComponent<Image>();
            if (text != null)
            {
                line += " text=\"" + text.text + "\"";
            }
            if (button != null)
            {
                line += " interactable=" + (button.interactable ? "true" : "false");
            }
            if (image != null)
            {
                // Each channel prints as a byte from 0 to 255.
                Color32 color = image.color;
                line += " color=" + color.r + "," + color.g + "," + color.b + "," + color.a;
            }
            Console.WriteLine(line);
        }
    }

    /// <summary>
    /// The coordinates are local, so they are relative to the parent, or world coordinates when
    /// parent is null.
    /// </summary>
    static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject made = new GameObject(name);
        made.transform.parent = parent == null ? null : parent.transform;
        made.transform.localPosition = new Vector3(x, y, z);
        return made;
    }

    /// <summary>
    /// A UI object: its transform is a RectTransform.
    /// </summary>
    static GameObject MakeUI(string name, GameObject parent)
    {
        GameObject made = new GameObject(name);
        // The RectTransform replaces the plain Transform, and the parent is stored on the
        // transform, so the parent must be set after this line or it would be lost.
        made.AddComponent<RectTransform>();
        made.transform.parent = parent == null ? null : parent.transform;
        return made;
    }

    static Button MakeButton(string name, GameObject parent, Action onClick)
    {
        Button button = MakeUI(name, parent).AddComponent<Button>();
        // Button.Click calls this delegate directly.
        button.onClick = onClick;
        return button;
    }

    static Text MakeText(string name, GameObject parent)
    {
        return MakeUI(name, parent).AddComponent<Text>();
    }

    static Animator MakeAnimator(string name)
    {
        // Animators sit at the top level with no parent; nothing in the scene reads their state.
        return Make(name, null).AddComponent<Animator>();
    }

    /// <summary>
    /// A blank placeholder clip named after its field.
    /// </summary>
    static AudioClip Clip(string name)
    {
        // AudioSource.PlayOneShot prints the clip's name, so these names are what the "sound"
        // lines show.
        AudioClip clip = new AudioClip();
        clip.name = name;
        return clip;
    }

    /// <summary>
    /// Scene 0: the menu.
    /// </summary>
    static void BuildMenu()
    {
        GameObject menuObject = Make("Menu", null);
        Menu menu = menuObject.AddComponent<Menu>();
        menuObject.AddComponent<AudioSource>();
        menu.startBtnSound = Clip("startBtnSound");
        menu.selectLevelSound = Clip("selectLevelSound");
        menu.startBtnAnim = MakeAnimator("startBtnAnim");
        // Start and quit stay at the top level, while the level buttons are children of
        // chooseMenu, so they can be pressed only while chooseMenu is active.
        MakeButton("startButton", null, menu.StartChooseMenu);
        MakeButton("quitButton", null, menu.OnCheckQuit);
        menu.chooseMenu = MakeUI("chooseMenu", null);
        MakeButton("playButton", menu.chooseMenu, menu.OnStartGame);
        menu.level1Btn = MakeButton("level1Btn", menu.chooseMenu, menu.onLevel1);
        // Only the images for levels 10 to 40 get an Image component, so show prints a color for
        // those four alone.
        menu.imageButton1 = MakeUI("imageButton1", menu.level1Btn.gameObject);
        menu.level10Btn = MakeButton("level10Btn", menu.chooseMenu, menu.onLevel10);
        menu.imageButton10 = MakeUI("imageButton10", menu.level10Btn.gameObject);
        menu.image10 = menu.imageButton10.AddComponent<Image>();
        menu.level20Btn = MakeButton("level20Btn", menu.chooseMenu, menu.Onlevel20);
        menu.imageButton20 = MakeUI("imageButton20", menu.level20Btn.gameObject);
        menu.image20 = menu.imageButton20.AddComponent<Image>();
        menu.level30Btn = MakeButton("level30Btn", menu.chooseMenu, menu.onLevel30);
        menu.imageButton30 = MakeUI("imageButton30", menu.level30Btn.gameObject);
        menu.image30 = menu.imageButton30.AddComponent<Image>();
        menu.level40Btn = MakeButton("level40Btn", menu.chooseMenu, menu.onLevel40);
        menu.imageButton40 = MakeUI("imageButton40", menu.level40Btn.gameObject);
        menu.image40 = menu.imageButton40.AddComponent<Image>();
        menu.quitPanel = MakeUI("quitPanel", null);
        MakeButton("yesButton", menu.quitPanel, menu.OnConfirmQuit);
        MakeButton("noButton", menu.quitPanel, menu.LeaveQuit);
    }

    /// <summary>
    /// Scene 1: the game. The bar is 4 wide; the first block of floors and its background stand at
    /// centroAmbiente, and the later blocks wait beside the view until they slide in.
    /// </summary>
    static void BuildGame()
    {
        GameObject bar = Make("Barra", null);
        Controller controller = bar.AddComponent<Controller>();
        bar.AddComponent<AudioSource>();
        controller.nextLevel = Clip("nextLevel");
        controller.lostLife = Clip("lostLife");
        controller.noticeSound = Clip("noticeSound");
        // sxBar at -2 and dxBar at +2 are local to the bar, which makes it 4 wide; they move and
        // turn with it.
        controller.sxBar = Make("sxBar", bar, -2);
        controller.dxBar = Make("dxBar", bar, 2);
        controller.centerBar = Make("centerBar", bar);
        controller.spawnBall = Make("spawnBall", null, 0, 0.5f);
        controller.count = MakeText("count", null);
        controller.floorNumbText = MakeText("floorNumbText", null);
        controller.anim3 = MakeAnimator("anim3");
        controller.anim2 = MakeAnimator("anim2");
        controller.anim1 = MakeAnimator("anim1");
        controller.animgo = MakeAnimator("animgo");
        controller.life1 = MakeUI("life1", null);
        controller.life2 = MakeUI("life2", null);
        controller.life3 = MakeUI("life3", null);
        controller.gameoverLife = MakeAnimator("gameoverLife");
        controller.gameoverTxt = MakeText("gameoverTxt", null);
        // The first floors and background start at centroAmbiente's x of 0, the later blocks wait
        // at x 20, and offsetVistaEsterna lies at -20. Every backdrop sits one unit higher than
        // its floors.
        controller.centroAmbiente = Make("centroAmbiente", null, 0, 0, -5.25f);
        controller.offsetVistaEsterna = Make("offsetVistaEsterna", null, -20, 0, -5.25f);
        controller.pianoLivelli1_9 = Make("pianoLivelli1_9", null, 0, 0, -5.25f);
        controller.pianoLivelli10_19 = Make("pianoLivelli10_19", null, 20, 0, -5.25f);
        controller.pianoLivelli20_29 = Make("pianoLivelli20_29", null, 20, 0, -5.25f);
        controller.pianoLivelli30_39 = Make("pianoLivelli30_39", null, 20, 0, -5.25f);
        controller.pianoLivelli40_49 = Make("pianoLivelli40_49", null, 20, 0, -5.25f);
        controller.sfondoLivello1 = Make("sfondoLivello1", null, 0, 1, -5.25f);
        controller.sfondoLivello10 = Make("sfondoLivello10", null, 20, 1, -5.25f);
        controller.sfondoLivello20 = Make("sfondoLivello20", null, 20, 1, -5.25f);
        controller.sfondoLivello30 = Make("sfondoLivello30", null, 20, 1, -5.25f);
        controller.sfondoLivello40 = Make("sfondoLivello40", null, 20, 1, -5.25f);
        // Ads is made before the gameover panel so that riprovaButton can bind its ShowRewardedAd;
        // how the ad ends follows the last ad command.
        Ads ads = Make("Ads", null).AddComponent<Ads>();
        controller.pannelloGameover = MakeUI("pannelloGameover", null);
        controller.riprovaButton = MakeButton("riprovaButton", controller.pannelloGameover, ads.ShowRewardedAd);
        controller.contatoreADSText = MakeText("contatoreADSText", controller.pannelloGameover);
        // Three panels each have a button bound to OnMenu, under different names so that click can
        // tell them apart.
        MakeButton("menuButton", controller.pannelloGameover, controller.OnMenu);
        controller.pannelloPausa = MakeUI("pannelloPausa", null);
        MakeButton("continueButton", controller.pannelloPausa, controller.OnContinue);
        MakeButton("pauseMenuButton", controller.pannelloPausa, controller.OnMenu);
        controller.tutorial1 = MakeUI("tutorial1", null);
        MakeButton("okButton", controller.tutorial1, controller.OnOkTutorial);
        controller.pannelloSfondoFinale = MakeUI("pannelloSfondoFinale", null);
        MakeButton("finalMenuButton", controller.pannelloSfondoFinale, controller.OnMenu);
        // Each trigger has a Collider, which the enter command passes to OnTriggerEnter.
        foreach (string tag in new string[] { "Hole", "End", "Next" })
        {
            GameObject trigger = Make(tag, null);
            trigger.tag = tag;
            trigger.AddComponent<Collider>();
        }
        // Each moving obstacle is its own top-level object, at the position given.
        Make("Horizzontal", null, 0, 1).AddComponent<Horizzontal>();
        Make("HorizzontalSlow", null, 0, 1).AddComponent<HorizzontalSlow>();
        Make("Vertical", null, 1).AddComponent<Vertical>();
    }
}
