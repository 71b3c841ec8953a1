// The start of the game: does the Unity engine's part. It builds the scenes "main_menu" and "game" as
// the scene files would hold them (art and sounds are blank placeholders with names), runs the
// frames and takes typed commands: click NAME, drag X1 Y1 X2 Y2, key NAME, wait SECONDS.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Example
{
    // The buttons of the loaded scene, with what their OnClick calls.
    static readonly List<(GameObject button, Action onClick)> buttons = new List<(GameObject, Action)>();

    public static void Main()
    {
        Start();
        Console.WriteLine(Show());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
            Console.WriteLine(Show());
        }
    }

    public static void Start()
    {
        LayerMask.names[8] = "product";
        Engine.AddScene("main_menu", MainMenu);
        Engine.AddScene("game", Game);
        // LoadScene only records the name. The Frame call that follows removes the old roots, runs
        // the builder, wakes its scripts and calls their Start, so Show has a scene to report.
        SceneManager.LoadScene("main_menu");
        Engine.Frame();
    }

    public static void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Every word after the command is parsed as an invariant-culture number, and a non-number
        // gives 0, so n has one entry per argument: "drag 10 x 30 40" drags from (10, 0) to (30,
        // 40).
        var n = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0).ToArray();
        // An empty line has no first word, so FirstOrDefault gives null and falls to the help
        // text, as does a command with the wrong number of arguments.
        switch (words.FirstOrDefault())
        {
            case "click" when words.Length == 2: Click(words[1]); break;
            case "drag" when n.Length == 4: Drag(n[0], n[1], n[2], n[3]); break;
            // KeyCode names are matched case-sensitively, so "key escape" shows the help text. The
            // key stays in Input.keyDown only until the end of the next frame, which clears it.
            case "key" when words.Length == 2 && Enum.TryParse<KeyCode>(words[1], out var key):
                Engine.PressKey(key);
                Engine.Frame();
                // The second frame carries out what the key's frame asked for, such as a scene
                // load, which the engine performs only at the start of a frame.
                Engine.Frame();
                break;
            case "wait" when n.Length == 1: Wait(n[0]); break;
            default: Console.WriteLine("Commands: click NAME, drag X1 Y1 X2 Y2, key Escape, wait SECONDS"); break;
        }
    }

    public static void Click(string name)
    {
        // With no match, the tuple default comes back with a null onClick. A button inside a
        // hidden panel, such as HelpClose, isn't found until that panel is made active.
        var (_, onClick) = buttons.FirstOrDefault(b => b.button != null && b.button.name == name && b.button.activeInHierarchy);
        if (onClick == null)
        {
            Console.WriteLine(name + " isn't shown");
            return;
        }
        // Engine.Run logs an exception from the handler instead of letting it end the command
        // loop. The frame after it applies any scene load or Start the handler set off.
        Engine.Run(onClick);
        Engine.Frame();
    }

    public static void Drag(float x1, float y1, float x2, float y2)
    {
        Engine.Press(x1, y1);
        // This frame delivers OnMouseDown to the collider under the press before the pointer
        // moves.
        Engine.Frame();
        for (int i = 1; i <= 5; i++)
        {
            // The pointer moves in five equal steps, one frame each, so per-frame scripts can
            // follow it: drag 0 0 100 50 visits (20, 10), (40, 20) and so on to (100, 50).
            Engine.MovePointer(x1 + (x2 - x1) * i / 5, y1 + (y2 - y1) * i / 5);
            Engine.Frame();
        }
        Engine.Release();
        Engine.Frame();
    }

    public static void Wait(float seconds)
    {
        // Runs one frame per FrameTime of 1/60 second, rounded: wait 0.5 runs 30 frames, wait 0.01
        // runs 1, and a zero or negative time runs none.
        for (int i = 0; i < Math.Round(seconds / Engine.FrameTime); i++) Engine.Frame();
    }

    // What the screen shows: the scene, the texts, the buttons and, in the game, where the cart and
    // the stands in view are on the screen.
    public static string Show()
    {
        // A button with an Image shows its sprite name, for example "Music (music_on)"; an Image
        // without a sprite gives empty brackets.
        var shown = buttons.Where(b => b.button != null && b.button.activeInHierarchy)
            .Select(b => b.button.name + (b.button.GetComponent<Image>() is Image i ? " (" + i.sprite?.name + ")" : ""));
        var lines = new List<string>
        {
            "scene: " + SceneManager.GetActiveScene().name,
            "texts: " + string.Join(", ", Object.FindObjectsOfType<Text>().Select(t => t.gameObject.name + " " + t.text)),
            "buttons: " + string.Join(", ", shown),
        };
        var camera = Camera.main;
        var cart = GameObject.Find("Cart");
        // The main menu builds no Cart, so there the screen shows only the first three lines.
        if (camera != null && cart != null)
        {
            // Screen coordinates are rounded to whole units, so 312.6 becomes 313.
            string Point(Vector3 p) => Math.Round(p.x) + " " + Math.Round(p.y);
            lines.Add("cart: " + Point(camera.WorldToScreenPoint(cart.transform.position)));
            // Only stands whose screen x lies between 0 and the screen width are listed; y is not
            // checked.
            var stands = Object.FindObjectsOfType<DraggableShelfScript>().Select(s => camera.WorldToScreenPoint(s.transform.position))
                .Where(p => p.x >= 0 && p.x <= UnityEngine.Screen.width);
            lines.Add("stands: " + string.Join(", ", stands.Select(Point)));
        }
        return string.Join(Environment.NewLine, lines);
    }

    static void MainMenu()
    {
        // Emptying the list first stops the previous scene's buttons, whose objects the load has
        // just removed, from being clicked or shown.
        buttons.Clear();
        var canvas = new GameObject("Canvas");
        // The engine holds back Awake while a builder runs, so fields filled in after
        // AddComponent, like the sprites below, are already set when the scripts wake.
        var menu = canvas.AddComponent<MainMenuScript>();
        menu.musicOnImage = new Sprite { name = "music_on" };
        menu.musicOffImage = new Sprite { name = "music_off" };
        Button("Play", canvas, menu.startGame);
        Button("Leaderboards", canvas, menu.showLeaderboards);
        Button("Achievements", canvas, menu.showAchievements);
        Button("Help", canvas, menu.showHelpPanel);
        Button("Credits", canvas, menu.showCreditsPanel);
        menu.musicButton = Button("Music", canvas, menu.muteMusic);
        menu.musicButton.AddComponent<Image>();
        Button("Quit", canvas, menu.quitGame);
        menu.howToPlayPanel = Panel("HowToPlayPanel", canvas, "Drag a product from each stand into the cart.");
        Button("HelpClose", menu.howToPlayPanel, menu.hideHelpPanel);
        menu.creditsPanel = Panel("CreditsPanel", canvas, "Made with Unity.");
        Button("CreditsClose", menu.creditsPanel, menu.hideCreditsPanel);
        menu.loadingScreenPanel = Panel("LoadingScreenPanel", canvas, "Signing in...");
        new GameObject("AdManager").AddComponent<AdManager>();
        Music();
        var facebook = new GameObject("FacebookManager").AddComponent<FacebookManager>();
        facebook.userIdText = Text("FacebookUserId", canvas, "");
        Button("FacebookLogin", canvas, facebook.LogIn);
        Button("FacebookShare", canvas, facebook.Share);
    }

    static void Game()
    {
        buttons.Clear();
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<AudioSource>();
        var game = canvas.AddComponent<GameManager>();
        game.scoreText = Text("Score", canvas, "0");
        Text("Lives", canvas, "1");
        Button("TapToStart", canvas, game.tapToStart);
        game.musicButton = Button("Music", canvas, game.muteMusic);
        game.musicButton.AddComponent<Image>();
        Button("Menu", canvas, game.showMainMenu);
        // GameOverScreenButtons is a panel inside this panel and is hidden itself, so both panels
        // must be active before Click finds its buttons.
        var gameOver = Panel("GameOverScreen", canvas, "Game over");
        Text("LivesNumber", gameOver, "");
        Text("ScoreNumber", gameOver, "");
        Text("gameOverMessage", gameOver, "");
        var gameOverButtons = Panel("GameOverScreenButtons", gameOver, "");
        Button("ExtraLife", gameOverButtons, game.showInterstitial);
        Button("Continue", gameOverButtons, game.resetGameWithScore);
        Text("CantLoadAd", gameOverButtons, "The ad could not be loaded.").gameObject.SetActive(false);
        Button("Restart", gameOverButtons, game.resetGame);
        Button("MainMenu", gameOverButtons, game.showMainMenu);
        Button("Rate", gameOverButtons, game.rate);
        Button("Tweet", gameOverButtons, game.tweet);
        game.musicOnImage = new Sprite { name = "music_on" };
        game.musicOffImage = new Sprite { name = "music_off" };
        game.pointScoredSound = new AudioClip { name = "point_scored" };
        game.gameOverSound = new AudioClip { name = "game_over" };
        game.bonusLifeSound = new AudioClip { name = "bonus_life" };
        game.grabSound = new AudioClip { name = "grab" };
        new GameObject("TwitterManager").AddComponent<TwitterManager>();
        Music();

        // The points below are children of the camera at local offsets, so they travel with it;
        // GenerationPoint stays 12 units ahead of the camera's centre.
        var camera = Place(new GameObject("Main Camera"), 0, 0, -10);
        camera.AddComponent<Camera>();
        var cameraController = camera.AddComponent<CameraController>();
        Child("FastSpeedPoint", camera, -6, 0);
        Child("SlowSpeedPoint", camera, -2, 0);
        Child("ObjectDestructionPoint", camera, -16, 0);
        Child("MissedShelfGameOverPoint", camera, -8, 0);
        var generationPoint = Child("GenerationPoint", camera, 12, 0).transform;
        game.extraLifeSpawnPoint = Child("ExtraLifeSpawnPoint", camera, 2, 5);

        var cart = Place(new GameObject("Cart"), -4, -4, 0);
        // A gravity scale of 0 keeps the physics step from pulling the cart down.
        cart.AddComponent<Rigidbody2D>().gravityScale = 0;
        cameraController.thePlayer = cart.AddComponent<PlayerScript>();
        // CartInside is a trigger: the physics step sends it OnTriggerEnter2D when another body's
        // collider first overlaps it. The cart's own colliders never do, because they share the
        // cart's body.
        Box(Child("CartInside", cart, 0, 0.5f), 5, 1.4f, true).gameObject.AddComponent<ProductInCart>();
        // CartBottom is solid. A falling product stops on its top, 0.7 below the cart's centre,
        // and then takes the cart's horizontal velocity.
        Box(Child("CartBottom", cart, 0, -0.8f), 5, 0.2f, false);
        Place(new GameObject("PizzaSpawnPoint"), 0, -2.5f, 0);
        Place(new GameObject("FloorPoint"), 0, -5, 0);

        var product = new GameObject("product") { layer = LayerMask.NameToLayer("product") };
        Box(product, 0.6f, 0.6f, false);
        // With a gravity scale of 3, a product falls at 3 × 9.81 ≈ 29.4 units/s² until it lands on
        // a solid top.
        product.AddComponent<Rigidbody2D>().gravityScale = 3;
        product.AddComponent<ProductScript>();
        product.AddComponent<Product>();
        // MakePrefab takes the product out of the scene's objects, so it gets no Awake, Start or
        // Update; only copies made from it run.
        Engine.MakePrefab(product);
        var placeholder = new GameObject("product_placeholder");
        Engine.MakePrefab(placeholder);
        var spacer = new GameObject("spacer");
        spacer.AddComponent<ObjectDestroyer>();
        Engine.MakePrefab(spacer);
        var floor = new GameObject("floor");
        Box(floor, 4, 1, false);
        floor.AddComponent<ObjectDestroyer>();
        Engine.MakePrefab(floor);
        game.extraLife = new GameObject("extra_life");
        Box(game.extraLife, 1, 1, true);
        game.extraLife.AddComponent<Rigidbody2D>().gravityScale = 0;
        game.extraLife.AddComponent<PhysicsObject>();
        game.extraLife.AddComponent<TouchDetector>();
        Engine.MakePrefab(game.extraLife);

        var shelves = Place(new GameObject("ShelfGenerator"), 0, 0, 2).AddComponent<ShelfGenerator>();
        // Both stand kinds are prefabs built by Stand and differ only in their arrow script.
        shelves.theShelves = new[] { Stand(product, placeholder, false), Stand(product, placeholder, true) };
        shelves.spacers = new[] { spacer };
        shelves.generationPoint = generationPoint;
        shelves.distanceBetween = 2;
        var floors = Place(new GameObject("FloorGenerator"), -16, -6, 0).AddComponent<ContinuousGenerator>();
        floors.objectToGenerate = new[] { floor };
        floors.generationPoint = generationPoint;
    }

    // A stand: the spawn area to drag products from, a collider in front of its lower half that
    // passes presses on, and an arrow above it (the reverse arrow on the second kind of stand).
    static GameObject Stand(GameObject product, GameObject placeholder, bool reverseArrow)
    {
        var stand = new GameObject("stand");
        stand.AddComponent<ShelfProductGenerationCounter>();
        stand.AddComponent<ObjectDestroyer>();
        // The ground strip is a trigger, so products don't rest on it.
        Box(Child("ground", stand, 0, -1.2f), 4, 0.4f, true);
        var area = Child("pizza_0_spawn_area", stand, 0, 0);
        Box(area, 3, 2, true);
        var shelf = area.AddComponent<DraggableShelfScript>();
        shelf.product = product;
        shelf.placeholderProduct = placeholder;
        // Child sets the local position, then Place sets it again with z -1. A press over both the
        // front and the area therefore hits the front, because the engine picks the collider with
        // the lowest z.
        var front = Place(Child("front", stand, 0, -0.8f), 0, -0.8f, -1);
        Box(front, 3, 1.4f, true);
        front.AddComponent<GoThroughDisabledArea>();
        var arrow = Child("arrow", stand, 0, 1.75f);
        if (reverseArrow)
        {
            arrow.AddComponent<ArrowScriptReverse>();
        }
        else
        {
            arrow.AddComponent<ArrowScript>();
        }
        Engine.MakePrefab(stand);
        return stand;
    }

    static void Music()
    {
        var music = new GameObject("music");
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicScript>();
    }

    static GameObject Place(GameObject g, float x, float y, float z)
    {
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// The parent is set before the position, so x and y are offsets from the parent.
    /// </summary>
    static GameObject Child(string name, GameObject parent, float x, float y)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return Place(child, x, y, 0);
    }

    static BoxCollider2D Box(GameObject g, float width, float height, bool trigger)
    {
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// A button is just a named object registered with its handler. It has no Button component, and
    /// only Click runs the handler.
    /// </summary>
    static GameObject Button(string name, GameObject parent, Action onClick)
    {
        var button = Child(name, parent, 0, 0);
        buttons.Add((button, onClick));
        return button;
    }

    static Text Text(string name, GameObject parent, string text)
    {
        var label = Child(name, parent, 0, 0).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// An empty text adds no label. The panel starts hidden, along with everything later added
    /// under it.
    /// </summary>
    static GameObject Panel(string name, GameObject parent, string text)
    {
        var panel = Child(name, parent, 0, 0);
        if (text != "") Text(name + "Text", panel, text);
        panel.SetActive(false);
        return panel;
    }
}
