// The engine's part, which the engine would do from the levels made in its editor: builds each
// level's objects in code and wires their fields, serves the puzzle bundles, runs frames and gives
// input. Art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Builds each of the four levels in code when the engine asks, and serves puzzle bundles on
/// request. Start installs Build and Serve as the engine's hooks. Run, RunUntil, Click and the
/// throw helpers then step frames and feed the mouse, and they watch level to see where the game
/// has gone.
/// </summary>
public static class Levels
{
    /// <summary>
    /// Every frame lasts a thirtieth of a second, and Run and RunUntil turn seconds into a count of
    /// such frames, so 2 seconds is 60 frames.
    /// </summary>
    public const float FRAME = 1f / 30f;

    /// <summary>
    /// This is the name of the last level Build was asked for. RunUntil callers such as
    /// ThrowToGameplay poll it to see that a load happened, because the engine only switches levels
    /// at the end of a frame.
    /// </summary>
    public static string level;
    /// <summary>
    /// This callback is optional and runs after every frame that Run steps; while it is null,
    /// nothing extra happens.
    /// </summary>
    public static Action onFrame;

    // Starts the engine afresh on the title level.
    public static void Start()
    {
        // Reset comes first so that no objects, routines, input or recorded URLs from an earlier
        // run survive. The two hooks must be set before Load, because Load calls levelBuilder
        // straight away.
        Engine.Reset();
        Engine.levelBuilder = Build;
        Engine.bundleServer = Serve;
        Engine.Load("Title");
    }

    /// <summary>
    /// The engine calls this for every level load. It records the name first, so a name matching
    /// none of the four branches builds an empty level but still counts as reached for anything
    /// waiting on level.
    /// </summary>
    static void Build(string name)
    {
        level = name;
        Console.WriteLine("== Level: " + name);
        if (name == "Title") Title();
        else if (name == "DieRoll") DieRoll();
        else if (name == "Gameplay") Gameplay();
        else if (name == "CTA") CallToAction();
    }

    public static string PackList()
    {
        // This reads PuzzlePacks.xml from the program's base directory on every call, with no
        // caching, so Title, PackScreen, Packs and Serve all see the same text. A missing file
        // makes File.ReadAllText throw.
        return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PuzzlePacks.xml"));
    }

    /// <summary>
    /// The title level is built here. The Main object carries the pack list and every screen it can
    /// open later as a prefab. The rest is a full-screen background, a slide show and a column of
    /// title buttons.
    /// </summary>
    static void Title()
    {
        GameObject main = Make("Main");
        CreationaryMain m = main.AddComponent<CreationaryMain>();
        main.AddComponent<KBPings>();
        m.puzzlePackList = new TextAsset { text = PackList() };
        m.puzzleScreenPrefab = PackScreen();
        m.rulesScreenPrefab = RulesViewer();
        m.aboutScreenPrefab = AboutViewer();
        m.gameMenuPrefab = GameMenu();
        // The countdown and messaging panels are bare named objects turned into prefabs, with no
        // components and no texture.
        m.gameCountdownPrefab = Engine.Prefab(Make("Countdown Panel"));
        m.gameMessagingPrefab = Engine.Prefab(Make("Messaging Panel"));

        GameObject background = Make("Background");
        // The background sits at z 0, below the buttons at z 1. A press lands on the texture with
        // the highest z under the mouse, so the buttons win over the background.
        Gui(background, 0.5f, 0.5f, 0, 1024, 768);
        ArtResolutionHandler art = background.AddComponent<ArtResolutionHandler>();
        art.highResArt = Tex("Title High");
        art.lowResArt = Tex("Title Low");
        background.AddComponent<AspectRatioCorrection>();

        GameObject slides = Make("Slide Show");
        slides.AddComponent<Projector>().material = new Material();
        movieScript movie = slides.AddComponent<movieScript>();
        movie.slides = new[] { Tex("Slide 1"), Tex("Slide 2"), Tex("Slide 3") };
        movie.delay = 2;

        GameObject titleObject = Make("Title");
        titleObject.AddComponent<AudioSource>().clip = Clip("Title Music", 60);
        CreationaryTitleController title = titleObject.AddComponent<CreationaryTitleController>();
        string[] names = { CreationaryMenuController.BUTTON_NAME_NEW_GAME, CreationaryMenuController.BUTTON_NAME_RULES,
            CreationaryMenuController.BUTTON_NAME_ABOUT, CreationaryMenuController.BUTTON_NAME_PUZZLES,
            CreationaryMenuController.BUTTON_NAME_VIDEOS, CreationaryMenuController.BUTTON_NAME_SHARE_ON_FB };
        for (int i = 0; i < names.Length; i++)
        {
            // The buttons go down from y 0.8 in steps of 0.1, so the sixth button (i = 5) sits at
            // y 0.3. Each one gets the shared title controller and an "Over" texture named after
            // it.
            CreationaryTitleMenuButton button = Button<CreationaryTitleMenuButton>(names[i], 0.15f, 0.8f - i * 0.1f, null, 1);
            button.titleController = title;
            button.overState = Tex(names[i] + " Over");
            // Only the videos button gets a second behaviour, CreationaryMenuVideosButton, next to
            // its menu button.
            if (names[i] == CreationaryMenuController.BUTTON_NAME_VIDEOS) button.gameObject.AddComponent<CreationaryMenuVideosButton>();
        }
        // The sound toggle sits apart in the lower right corner, at (0.9, 0.1), and carries its
        // own "Sound Off" texture.
        Button<CreationaryMenuSoundButton>("Button - Sound", 0.9f, 0.1f, null, 1).offState = Tex("Sound Off");
    }

    /// <summary>
    /// This builds the in-game menu as one tree: a 300 by 500 panel at z 5 with its buttons as
    /// children at z 6. Because each button's menuController points inside the same tree,
    /// Engine.Instantiate repoints it to the copy's controller when the prefab is instantiated.
    /// </summary>
    static GameObject GameMenu()
    {
        GameObject menu = Make("Game Menu");
        Gui(menu, 0.5f, 0.5f, 5, 300, 500);
        CreationaryMenuController controller = menu.AddComponent<CreationaryMenuController>();
        string[] names = { CreationaryMenuController.BUTTON_NAME_RETURN, CreationaryMenuController.BUTTON_NAME_NEW_GAME,
            CreationaryMenuController.BUTTON_NAME_RULES, CreationaryMenuController.BUTTON_NAME_ABOUT,
            CreationaryMenuController.BUTTON_NAME_PUZZLES, CreationaryMenuController.BUTTON_NAME_VIDEOS,
            CreationaryMenuController.BUTTON_NAME_SHARE_ON_FB };
        for (int i = 0; i < names.Length; i++)
        {
            // The seven buttons step down by 0.08 from y 0.8, so the last one is at about 0.32,
            // and the sound button below them is at 0.2.
            CreationaryMenuButton button = Button<CreationaryMenuButton>(names[i], 0.5f, 0.8f - i * 0.08f, menu.transform, 6);
            button.menuController = controller;
            if (names[i] == CreationaryMenuController.BUTTON_NAME_VIDEOS) button.gameObject.AddComponent<CreationaryMenuVideosButton>();
        }
        Button<CreationaryMenuSoundButton>("Button - Sound", 0.5f, 0.2f, menu.transform, 6).offState = Tex("Sound Off");
        // Prefab takes the whole tree off the live list, so none of these behaviours wakes or
        // updates until the menu is instantiated.
        return Engine.Prefab(menu);
    }

    // The viewers' pages are prefabs of their own, lying under the viewer so that a click on it closes it.
    static Transform[] Pages(string name, int count)
    {
        Transform[] pages = new Transform[count];
        for (int i = 0; i < count; i++)
        {
            // The pages are numbered from 1, so Pages("Rules Page", 3) gives "Rules Page 1" to
            // "Rules Page 3". Each one is a root object, not a child of the viewer.
            GameObject page = Make(name + " " + (i + 1));
            Gui(page, 0.6f, 0.5f, 9, 480, 380);
            pages[i] = Engine.Prefab(page).transform;
        }
        return pages;
    }

    static GameObject RulesViewer()
    {
        GameObject viewer = Make("Rules Viewer");
        Gui(viewer, 0.6f, 0.5f, 10, 500, 400);
        CreationaryIBRController controller = viewer.AddComponent<CreationaryIBRController>();
        controller.pages = Pages("Rules Page", 3);
        // direction takes only -1 and 1. The previous arrow ends up at x 0.42 and the next arrow
        // at x 0.78, both at z 11 above the viewer's z 10.
        for (int direction = -1; direction <= 1; direction += 2)
        {
            CreationaryArrowButton arrow = Button<CreationaryArrowButton>(direction < 0 ? "Arrow - Previous" : "Arrow - Next", 0.6f + direction * 0.18f, 0.5f, viewer.transform, 11);
            arrow.controller = controller;
            arrow.direction = direction;
            // arrow.name is the object's name, so the next arrow's texture is "Arrow - Next Over".
            arrow.overState = Tex(arrow.name + " Over");
        }
        Button<CreationaryRulesButton>("Button - Close", 0.6f, 0.3f, viewer.transform, 11).downState = Tex("Close Down");
        return Engine.Prefab(viewer);
    }

    static GameObject AboutViewer()
    {
        GameObject viewer = Make("About Viewer");
        Gui(viewer, 0.6f, 0.5f, 10, 500, 400);
        // The About viewer gets only its two pages: no arrows and no close button of its own.
        viewer.AddComponent<CreationaryAboutController>().pages = Pages("About Page", 2);
        return Engine.Prefab(viewer);
    }

    static GameObject PackScreen()
    {
        GameObject screen = Make("Puzzle Packs");
        CreationaryPuzzlePackController controller = screen.AddComponent<CreationaryPuzzlePackController>();
        // There is one selector per puzzlepack tag in the list, so an empty list leaves a screen
        // with only the Continue button.
        controller.packs = new CreationaryPuzzlePackSelector[Packs().Count];
        for (int i = 0; i < controller.packs.Length; i++)
        {
            GameObject box = Make("Pack " + (i + 1), screen.transform);
            CreationaryPuzzlePackSelector selector = box.AddComponent<CreationaryPuzzlePackSelector>();
            // Each selector's state texture is its own box's 40 by 40 texture, with rows 0.1 apart
            // starting at y 0.6. For example, the third pack (i = 2) sits at y 0.4.
            selector.stateTexture = Gui(box, 0.4f, 0.6f - i * 0.1f, 11, 40, 40);
            selector.stateSelected = Tex("Checked");
            selector.stateDeselected = Tex("Unchecked");
            // The name label is a child GUIText of the box, so it is copied along with the box.
            // Its text is left unset here.
            selector.puzzlePackName = Text("Pack Name " + (i + 1), box.transform);
            controller.packs[i] = selector;
        }
        CreationaryPuzzlePackContinue next = Button<CreationaryPuzzlePackContinue>("Button - Continue", 0.5f, 0.3f, screen.transform, 11);
        next.controller = controller;
        next.downState = Tex("Continue Down");
        return Engine.Prefab(screen);
    }

    /// <summary>
    /// The die-roll level holds a camera, a die with a body, a collider and a bounce sound, and a
    /// controller. The controller gets the die, six side markers, a floor, score and message texts,
    /// and one sound per category.
    /// </summary>
    static void DieRoll()
    {
        MainCamera();
        GameObject die = Make("Die");
        die.AddComponent<Rigidbody>();
        die.AddComponent<Collider>().radius = 1;
        die.AddComponent<AudioSource>().clip = Clip("Bounce", 0.3f);
        die.AddComponent<CreationaryDie>();

        GameObject controllerObject = Make("Die Controller");
        controllerObject.AddComponent<AudioSource>();
        CreationaryDieController controller = controllerObject.AddComponent<CreationaryDieController>();
        controller.dieModel = die.transform;
        string[] sides = { "Things", "Buildings", "Vehicles", "Nature", "Random", "Random2" };
        // at[i] is the outward axis for sides[i]. Halved, it puts each marker half a unit from the
        // die's centre: Things up, Buildings down, Vehicles along +x, Nature along -x, Random
        // along +z and Random2 along -z. The two arrays must stay in the same order.
        Vector3[] at = { new Vector3(0, 1, 0), new Vector3(0, -1, 0), new Vector3(1, 0, 0), new Vector3(-1, 0, 0), new Vector3(0, 0, 1), new Vector3(0, 0, -1) };
        controller.dieSides = new Transform[sides.Length];
        for (int i = 0; i < sides.Length; i++)
        {
            controller.dieSides[i] = Make(sides[i], die.transform).transform;
            controller.dieSides[i].localPosition = at[i] * 0.5f;
        }
        controller.floorSurface = Make("Floor").transform;
        controller.floorSurface.position = new Vector3(0, -5, 0);
        controller.textTotalScore = Text("Total Score");
        controller.textPuzzleNumber = Text("Puzzle Number");
        // The message and its shadow are two separate texts, kept together in one array.
        controller.textMessaging = new[] { Text("Message"), Text("Message Shadow") };
        controller.messagingBox = Gui(Make("Message Box"), 0.5f, 0.85f, 1, 400, 100);
        controller.soundFinish = Clip("Die Leaves", 0.5f);
        controller.soundCategoryThings = Clip("Things", 1);
        controller.soundCategoryBuildings = Clip("Buildings", 1);
        controller.soundCategoryVehicles = Clip("Vehicles", 1);
        controller.soundCategoryNature = Clip("Nature", 1);
        controller.soundCategoryRandom = Clip("Random", 1);
        controller.soundCategoryRandomX2 = Clip("Random2", 1.5f);
        // The game-menu corner button is added last and stands alone, not as a child of the
        // controller.
        GameMenuButton();
    }

    static void Gameplay()
    {
        MainCamera();
        GameObject controllerObject = Make("Game Controller");
        controllerObject.AddComponent<AudioSource>();
        CreationaryGameController controller = controllerObject.AddComponent<CreationaryGameController>();

        // The two sidebars are placed by transform alone, at x 0.1 and 0.9 with a quarter-width x
        // scale. Gui is not called, so they get no GUI texture here.
        for (int i = 0; i < 2; i++)
        {
            GameObject sidebar = Make(i == 0 ? "Sidebar Left" : "Sidebar Right");
            sidebar.transform.position = new Vector3(i == 0 ? 0.1f : 0.9f, 0.5f, 0);
            sidebar.transform.localScale = new Vector3(0.25f, 1, 1);
            sidebar.AddComponent<CreationaryGameSidebar>();
        }

        controller.answers = new CreationaryGameAnswer[4];
        controller.answerAnimations = new Animation[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject answerObject = Make("Answer " + (i + 1));
            // The answers run down from y 0.8 in steps of 0.2, giving 0.8, 0.6, 0.4 and 0.2.
            Gui(answerObject, 0.88f, 0.8f - i * 0.2f, 1, 150, 120);
            CreationaryGameAnswer answer = answerObject.AddComponent<CreationaryGameAnswer>();
            answer.gameController = controller;
            answer.popSound = Clip("Pop", 0.2f);
            // The highlight is a 160 by 130 child at z 0.5 behind its 150 by 120 answer at z 1. A
            // press inside the answer's area therefore goes to the answer, and only the 5 pixel
            // rim around it hits the highlight.
            answer.highlight = Gui(Make("Highlight " + (i + 1), answerObject.transform), 0.88f, 0.8f - i * 0.2f, 0.5f, 160, 130);
            answer.highlight.color = new Color(1, 1, 1, 1);
            controller.answers[i] = answer;
            // Each answer gets an Animation with no clips, listed in the controller at the same
            // index as the answer.
            controller.answerAnimations[i] = answerObject.AddComponent<Animation>();
        }
        controller.textGameMessaging = new[] { Text("Message") };
        controller.textCountdownMessaging = new[] { Text("Countdown") };
        controller.textGameScore = Text("Total Score");
        controller.textRoundScore = Text("Round Score");
        controller.textPuzzleNumber = Text("Puzzle Number");
        controller.winSound = Clip("Win", 2);
        controller.loseSound = Clip("Lose", 2);
        controller.selectAnswerSound = Clip("Select", 0.3f);
        // The music is a separate root object whose own AudioSource holds the 60-second build
        // music.
        controller.musicController = Make("Music");
        controller.musicController.AddComponent<AudioSource>().clip = Clip("Build Music", 60);
        controller.dieIcon = Gui(Make("Die Icon"), 0.1f, 0.9f, 1, 64, 64);
        controller.randomIncorrectAnswer = Tex("Random Incorrect Answer");
        controller.colorShiftNotificationPrefab = Engine.Prefab(Make("Colour Notice"));
        controller.fireworkPrefab = Engine.Prefab(Make("Firework")).transform;
        GameMenuButton();
    }

    static void CallToAction()
    {
        CreationaryCTAController controller = Make("CTA").AddComponent<CreationaryCTAController>();
        // The order of names fixes the indexes used below: 0 is new game, 1 is send to a friend, 2
        // is videos and 3 is share.
        string[] names = { CreationaryMenuController.BUTTON_NAME_NEW_GAME, CreationaryCTAController.BUTTON_NAME_SEND_TO_A_FRIEND,
            CreationaryMenuController.BUTTON_NAME_VIDEOS, CreationaryMenuController.BUTTON_NAME_SHARE_ON_FB };
        GameObject[] buttons = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            // The four buttons form a row at y 0.2, at x 0.2, 0.4, 0.6 and 0.8, and all of them
            // share one controller.
            CreationaryCTAMenuButton button = Button<CreationaryCTAMenuButton>(names[i], 0.2f + i * 0.2f, 0.2f, null, 1);
            button.controller = controller;
            button.overState = Tex(names[i] + " Over");
            buttons[i] = button.gameObject;
        }
        // The Facebook behaviour goes on the share button (index 3) and is handed the other three
        // button objects by index.
        CreationaryCTAFacebookButton facebook = buttons[3].AddComponent<CreationaryCTAFacebookButton>();
        facebook.btnPlayAgain = buttons[0];
        facebook.btnSendToAFriend = buttons[1];
        facebook.btnLegoVideos = buttons[2];
    }

    static void MainCamera()
    {
        // Only the die-roll and gameplay levels call this. The title and CTA levels have no
        // camera, so clicks there can only reach GUI textures.
        GameObject camera = Make("Main Camera");
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
    }

    static void GameMenuButton()
    {
        // This places a 160 by 40 button centred at (0.95, 0.95) with a "Game Menu Down" texture.
        Button<CreationaryGameMenuButton>("Button - Game Menu", 0.95f, 0.95f, null, 1).downState = Tex("Game Menu Down");
    }

    // The packs of the shipped list, each with its attributes.
    public static List<Dictionary<string, string>> Packs()
    {
        List<Dictionary<string, string>> packs = new List<Dictionary<string, string>>();
        // Each self-closing puzzlepack tag on a single line gives one dictionary. Its attributes
        // are name="value" pairs of word characters, and a value cannot contain a quote. For
        // example, `<puzzlepack name="P" filename="p"/>` gives name → P and filename → p, and a
        // repeated attribute keeps its last value.
        foreach (Match tag in Regex.Matches(PackList(), "<puzzlepack (.*?)/>"))
        {
            Dictionary<string, string> attributes = new Dictionary<string, string>();
            foreach (Match a in Regex.Matches(tag.Groups[1].Value, "(\\w+)=\"([^\"]*)\""))
                attributes[a.Groups[1].Value] = a.Groups[2].Value;
            packs.Add(attributes);
        }
        return packs;
    }

    // A bundle for each pack file and category: "Puzzle" + level for each of its levels.
    static AssetBundle Serve(string url)
    {
        // The file is parsed again on every request. A url matches only the exact text filename +
        // category + ".unity3d", and the first pack and category that match win. A pack without a
        // "filename" or "name" attribute, or without an attribute for a category it reaches, makes
        // the indexer throw KeyNotFoundException.
        foreach (Dictionary<string, string> pack in Packs())
            foreach (string category in CreationaryMain.CATEGORIES)
                if (url == pack["filename"] + category + ".unity3d")
                {
                    Dictionary<string, Object> assets = new Dictionary<string, Object>();
                    // The category attribute is split on commas. With filename "p" and a value of
                    // "1,2" for category C, the url "pC.unity3d" yields Puzzle1 and Puzzle2. A
                    // space after a comma carries into the key, so "1, 2" gives "Puzzle 2".
                    foreach (string number in pack[category].Split(','))
                        assets["Puzzle" + number] = Puzzle("Puzzle" + number, pack["name"] + " " + category + " " + number, category);
                    return new AssetBundle(assets);
                }
        // An unknown url gives null.
        return null;
    }

    // A model of six bricks at different heights; the first answer icon is the right picture.
    static GameObject Puzzle(string name, string title, string category)
    {
        GameObject root = Make(name);
        CreationaryModel model = root.AddComponent<CreationaryModel>();
        for (int i = 0; i < 4; i++)
            model.answerIcons[i] = Tex(title + (i == 0 ? " (right)" : " (wrong " + i + ")"));
        model.categoryIcon = Tex(category);
        model.randomIncorrectAnswer = Tex("Random Picture");
        model.variableMaterial = new Material { name = "Variable", color = new Color(1, 0, 0) };
        Material fixedMaterial = new Material { name = "Fixed", color = new Color(0, 0, 1) };
        model.brickClickingSound = new[] { Clip("Brick Click", 0.1f) };
        model.completeSound = Clip("Complete", 1);
        GameObject bricks = Make("Bricks", root.transform);
        for (int i = 0; i < 6; i++)
        {
            GameObject brick = Make("Brick " + (i + 1), bricks.transform);
            // The bricks alternate between x 0 and x 1 and fall by 0.4 each. Brick 1 is at height
            // 2.0 and brick 6 at 0.
            brick.transform.localPosition = new Vector3(i % 2, (5 - i) * 0.4f, 0);
            // The even bricks share the single red variableMaterial object and the odd bricks
            // share the blue fixed one.
            brick.AddComponent<Renderer>().material = i % 2 == 0 ? model.variableMaterial : fixedMaterial;
        }
        return Engine.Prefab(root);
    }

    static GameObject Make(string name, Transform parent = null)
    {
        // With a null parent the object is a root. When the engine switches levels it removes root
        // objects that are not kept, and their children go with them.
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    static T Button<T>(string name, float x, float y, Transform parent, float z) where T : Component
    {
        GameObject go = Make(name, parent);
        // Every button is 160 by 40 pixels. Note the argument order: x, y, parent, then z, unlike
        // Gui, which takes z right after y.
        Gui(go, x, y, z, 160, 40);
        // Each button gets a click sound named after it ("<name> Click"), a mouse handler, and the
        // requested behaviour, which is returned so the caller can wire it.
        go.AddComponent<AudioSource>().clip = Clip(name + " Click", 0.2f);
        go.AddComponent<iPhoneMouseHandler>();
        return go.AddComponent<T>();
    }

    // A GUI texture at a fraction of the screen, of a size in pixels.
    static GUITexture Gui(GameObject go, float x, float y, float z, float width, float height)
    {
        // x and y are fractions of the screen, and z only orders overlapping textures for the hit
        // test. The texture takes the object's name.
        go.transform.position = new Vector3(x, y, z);
        GUITexture texture = go.AddComponent<GUITexture>();
        texture.texture = Tex(go.name);
        // The inset is centred on the position. A 160 wide texture gets an x inset of -80, which
        // Centre adds back with half the width.
        texture.pixelInset = new Rect(-width / 2, -height / 2, width, height);
        return texture;
    }

    static GUIText Text(string name, Transform parent = null)
    {
        return Make(name, parent).AddComponent<GUIText>();
    }

    static Texture2D Tex(string name) { return new Texture2D { name = name }; }
    static AudioClip Clip(string name, float length) { return new AudioClip { name = name, length = length }; }

    // Input as a user gives it, one frame at a time.
    public static void Run(float seconds)
    {
        // The frame count is rounded: 1 second gives 30 frames, Run(FRAME) gives exactly one, and
        // zero or negative time runs nothing.
        for (int i = (int)Math.Round(seconds / FRAME); i > 0; i--)
        {
            Engine.Frame(FRAME);
            if (onFrame != null) onFrame();
        }
    }

    public static bool RunUntil(Func<bool> done, float seconds)
    {
        // The condition is checked before every single frame, and the seconds are truncated to
        // frames, so 20 gives 600. done() is read once more at the end, so a condition met on the
        // last frame still counts.
        for (int i = (int)(seconds / FRAME); i > 0 && !done(); i--) Run(FRAME);
        return done();
    }

    public static Vector3 Centre(string name)
    {
        // The position holds screen fractions, so they are scaled to pixels before the inset
        // centre is added. The game-menu button at (0.95, 0.95) comes out at 0.95 × 1024 = 972.8
        // and 0.95 × 768 = 729.6.
        GUITexture texture = GameObject.Find(name).GetComponent<GUITexture>();
        Vector3 at = texture.transform.position;
        return new Vector3(at.x * Screen.width + texture.pixelInset.x + texture.pixelInset.width / 2,
            at.y * Screen.height + texture.pixelInset.y + texture.pixelInset.height / 2, 0);
    }

    public static void Click(string name) { Click(Centre(name)); }

    public static void Click(Vector3 at)
    {
        // Press and release take separate frames, because Input reports Down and Up for one frame
        // only. The release goes to whatever object took the press, not to whatever is under the
        // mouse.
        Input.SetMouse(at, true);
        Run(FRAME);
        Input.SetMouse(at, false);
        Run(FRAME);
    }

    // From a die screen: Continue on the pack screen where it shows, a throw of the die, and the
    // gameplay level that it leads to (null when none loads).
    public static CreationaryGameController ThrowToGameplay(Vector3 step)
    {
        // Continue is clicked only if the pack screen currently exists.
        if (GameObject.Find("Button - Continue"))
        {
            Console.WriteLine("Clicks Continue on the pack screen");
            Click("Button - Continue");
        }
        // The die is dragged for five frames of step each.
        ThrowDie(step, 5);
        // This allows up to 20 seconds (600 frames) for the switch to gameplay, and gives up with
        // null otherwise.
        if (!RunUntil(() => level == "Gameplay", 20)) return null;
        Console.WriteLine("Category: " + CreationaryMain.CurrentCategory + ", points x" + CreationaryMain.POINT_MULTIPLIER);
        // Two more frames let the new level's behaviours run Start and a first Update before the
        // controller is looked up.
        Run(2 * FRAME);
        return (CreationaryGameController)Object.FindObjectOfType(typeof(CreationaryGameController));
    }

    // Waits out the countdown, then a second of the build.
    public static bool AwaitBuild(CreationaryGameController game)
    {
        GUIText countdown = game.textCountdownMessaging[0];
        // The && means the wait for the cleared text is skipped if "BUILD!" never shows. The
        // second of building always runs, whatever the result.
        bool built = RunUntil(() => countdown.text == "BUILD!", 20) && RunUntil(() => countdown.text == "", 5);
        Run(1);
        return built;
    }

    // Clicks the answer that shows the right picture, or one that does not.
    public static void Answer(CreationaryGameController game, bool right)
    {
        // Answers are matched by texture reference against the right icon, and only the first
        // match is clicked. If none matches, nothing is clicked.
        foreach (CreationaryGameAnswer answer in game.answers)
            if ((answer.guiTexture.texture == game.model.answerIcons[0]) == right)
            {
                Console.WriteLine("Clicks " + (right ? "the right" : "a wrong") + " answer: " + answer.guiTexture.texture.name);
                Click(answer.name);
                return;
            }
    }

    // Presses the mouse on the die in the middle of the screen, drags it and lets go.
    public static void ThrowDie(Vector3 step, int steps)
    {
        // The throw starts at the screen centre, (512, 384). A frame with the button up comes
        // first, so the press that follows counts as a fresh Down. With step (20, 0, 0) and 5
        // steps, the release lands at (612, 384).
        Vector3 at = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        Input.SetMouse(at, false);
        Run(FRAME);
        Input.SetMouse(at, true);
        Run(FRAME);
        for (int i = 0; i < steps; i++)
        {
            at += step;
            Input.SetMouse(at, true);
            Run(FRAME);
        }
        Input.SetMouse(at, false);
        Run(FRAME);
    }
}
