// Stands in for the Unity editor's part, which is not in the repository: the project settings
// (layers, tags, layer collisions), the prefabs with placeholder art, the two scenes built with
// the engine stand-in's API and wired as the inspector would, the event system's input typed one
// command a line, and a printed view in place of the renderer.
// Start: dotnet run --project example [seed]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example
{
    /// <summary>
    /// Layer indices given to prefabs and scene objects. Boot names them and then sets up
    /// collisions so that the projectiles layer collides with the enemies layer and with no other
    /// layer.
    /// </summary>
    public const int EnemiesLayer = 6, BuildingsLayer = 7, CollidableLayer = 8, ProjectilesLayer = 9;

    /// <summary>The seven cards, in the order of their ids, as AddCardToDeck indexes cardPool.</summary>
    public static List<GameObject> CardPrefabs;
    /// <summary>Wall, pea shooter, splash tower, ice tower, mana tower: the order of the cards that place them.</summary>
    public static GameObject[] BuildingPrefabs;
    /// <summary>
    /// Prefabs that the builders reference. The towers fire PeaPrefab and BombPrefab, and the
    /// WaveManager spawns only KnightPrefab.
    /// </summary>
    public static GameObject KnightPrefab, PeaPrefab, BombPrefab;

    /// <summary>
    /// Printed for "help" and after any line that Command rejects.
    /// </summary>
    const string Help = "commands: run [N] | key K | axis H V N | button NAME | hover NAME | drag I X Y | pick I | mouse X Y | click X Y | gizmos | show | help | quit";
    /// <summary>
    /// The fewest words a command needs after its name. Command rejects a line whose word count is
    /// not above this number, so "axis 1 0" (3 words, count 3) fails while "axis 1 0 10" passes.
    /// "run" has 0 because its frame count is optional.
    /// </summary>
    static readonly Dictionary<string, int> arguments = new Dictionary<string, int>
    {
        ["run"] = 0, ["key"] = 1, ["axis"] = 3, ["button"] = 1, ["hover"] = 1, ["drag"] = 3, ["pick"] = 1, ["mouse"] = 2, ["click"] = 2,
    };
    /// <summary>
    /// Button objects mapped to their hover-sound listener. MakeButton fills it only for buttons
    /// given a SoundManager, and the "hover" command reads it. Boot clears it because the buttons
    /// of an earlier boot are gone.
    /// </summary>
    static readonly Dictionary<GameObject, UnityAction> hovers = new Dictionary<GameObject, UnityAction>();
    /// <summary>
    /// One event object shared by every drag and pick. None of its members are set here; a drag's
    /// target reaches the game through Host.SetMouse instead.
    /// </summary>
    static readonly PointerEventData pointer = new PointerEventData();

    public static void Main(string[] args)
    {
        // The seed is the first argument, or 1 if there is none. A non-numeric argument makes
        // int.Parse throw before anything is built.
        Boot(args.Length > 0 ? int.Parse(args[0]) : 1);
        Show();
        string line;
        // Application.Quit, called by the menu's Quit or the pause menu's Exit, sets
        // QuitRequested. The loop therefore ends on that flag, at the end of input, or on a "quit"
        // line.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Command(line);
        }
    }

    /// <summary>Project settings, prefabs and scenes, then scene 0, as the editor's play button does.</summary>
    public static void Boot(int seed)
    {
        // Reset clears objects, scenes and layer names. This lets a second Boot start over, with
        // the two AddScene calls getting indices 0 and 1 again.
        Host.Reset();
        hovers.Clear();
        // The same seed gives the same sequence from UnityEngine.Random, so equal seeds and equal
        // commands replay alike.
        UnityEngine.Random.InitState(seed);
        Host.Layers[EnemiesLayer] = "Enemies";
        Host.Layers[BuildingsLayer] = "Buildings";
        Host.Layers[CollidableLayer] = "Collidable";
        Host.Layers[ProjectilesLayer] = "Projectiles";
        // All 32 layers are covered, including the projectiles layer itself, so peas and bombs hit
        // only objects on Enemies, such as the knights and the dummy.
        for (int layer = 0; layer < 32; layer++)
        {
            if (layer != EnemiesLayer) Physics2D.IgnoreLayerCollision(ProjectilesLayer, layer);
        }
        // The prefabs must exist before any scene is built, because the scene builders read
        // CardPrefabs, BuildingPrefabs and KnightPrefab.
        MakePrefabs();
        // The order of registration is the build index: MainMenu is 0 and Game is 1. LoadScene by
        // name resolves through this list.
        Host.AddScene("MainMenu", MainMenuScene);
        Host.AddScene("Game", GameScene);
        // Load builds the menu at once, but Start calls wait for a frame, which Settle supplies.
        Host.Load(0);
        Settle();
    }

    /// <summary>Runs frames until no scene load or Start call waits, as the first rendered frame shows.</summary>
    static void Settle()
    {
        // Each frame starts the scripts that are waiting and then carries out a load requested
        // during that frame. For example, a load requested in frame 1 happens at its end, and
        // frame 2 starts the new scene's scripts. The cap of 5 bounds this when a scene keeps
        // requesting loads or adding unstarted scripts.
        for (int i = 0; Host.Pending && i < 5; i++) Host.Frame();
    }

    /// <summary>Carries out one typed command, then prints the view.</summary>
    public static void Command(string line)
    {
        // Empty entries are dropped, so repeated spaces are harmless. A blank line does nothing
        // and prints no view.
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return;
        if (a[0] == "help") Host.Output(Help);
        else if (a[0] == "show") Show();
        else if (a[0] == "gizmos")
        {
            // This clears Drawn and calls OnDrawGizmos on every active script. In the game scene,
            // FlowFieldDebug then draws per its displayType, which GameScene sets to the
            // destination cube.
            Host.DrawGizmos();
            Host.Output(Host.Drawn.Count == 0 ? "nothing drawn" : string.Join("\n", Host.Drawn));
        }
        else if (!arguments.TryGetValue(a[0], out int count) || a.Length <= count
            || (a[0] != "key" && a[0] != "button" && a[0] != "hover" && a.Skip(1).Any(s => !float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out _))))
        {
            // This is reached for an unknown word, too few words, or any argument of a numeric
            // command that is not an invariant-culture float. For example, "drag 0 1,5 3" fails
            // because a comma is not a decimal point. Extra words are ignored but must still
            // parse.
            Host.Output("unknown command or arguments: " + line + "\n" + Help);
        }
        else if (Act(a))
        {
            // This runs only when Act returns true. Settle finishes a scene load that the action
            // started, such as Play, beyond the frames Act already ran.
            Settle();
            Show();
        }
    }

    /// <summary>
    /// Returns false only when the named button, hand card or offered card is not found; every
    /// other command runs frames and returns true.
    /// </summary>
    static bool Act(string[] a)
    {
        switch (a[0])
        {
            case "run":
                // The count is truncated, so "run 2.7" runs 2 frames, and zero or negative runs
                // none. The early return skips the two extra frames the other commands get.
                Frames(a.Length > 1 ? (int)Number(a[1]) : 1);
                return true;
            case "key":
                // Frame clears input at its end, so the key counts as down only in the first of
                // the two frames that follow.
                Host.PressKey(a[1]);
                break;
            case "axis":
                // The axes hold for N frames and are then zeroed, so movement does not carry on
                // into later commands.
                Host.SetAxes(Number(a[1]), Number(a[2]));
                Frames((int)Number(a[3]));
                Host.SetAxes(0, 0);
                return true;
            case "button":
            case "hover":
                // Hidden buttons are included so that the message can tell "missing" from
                // "hidden". Names repeat, for example MainMenu on both DeathScreen and PauseMenu,
                // so the first active one in object order is used.
                var named = Host.Live<Button>(true).Where(b => b.name == a[1]).ToList();
                Button shown = named.FirstOrDefault(b => b.gameObject.activeInHierarchy);
                if (shown == null)
                {
                    Host.Output(named.Count == 0 ? "there is no button " + a[1] : a[1] + " is on a hidden panel");
                    return false;
                }
                // onClick runs its listeners in the order they were added, the action before any
                // click sound. Hover on a button without a registered sound does nothing but still
                // runs frames.
                if (a[0] == "button") shown.onClick.Invoke();
                else if (hovers.TryGetValue(shown.gameObject, out UnityAction hover)) hover();
                break;
            case "drag":
                // The index counts from the leftmost card and is truncated. ElementAtOrDefault
                // gives null for a negative or too-large index, which is reported below.
                Card card = Hand().ElementAtOrDefault((int)Number(a[1]));
                if (card == null)
                {
                    Host.Output("there is no card " + a[1] + " in the hand");
                    return false;
                }
                // One frame runs between OnDrag and OnEndDrag, so FixedUpdate, the physics step
                // and Update all happen while the card is still being dragged.
                card.OnBeginDrag(pointer);
                // X and Y are screen pixels. With the stub camera of size 10, "drag 0 960 700"
                // aims about (700-540)×10/540 ≈ 2.96 units above the camera.
                Host.SetMouse(new Vector3(Number(a[2]), Number(a[3]), 0));
                card.OnDrag(pointer);
                Host.Frame();
                card.OnEndDrag(pointer);
                break;
            case "pick":
                // Offer is empty unless the UpgradeCanvas is active, so "pick" fails outside the
                // upgrade step.
                Card offered = Offer().ElementAtOrDefault((int)Number(a[1]));
                if (offered == null)
                {
                    Host.Output("there is no offered card " + a[1]);
                    return false;
                }
                offered.OnPointerClick(pointer);
                break;
            case "mouse":
                Host.SetMouse(new Vector3(Number(a[1]), Number(a[2]), 0));
                break;
            case "click":
                // mouseDown is cleared at the end of the next frame, so GetMouseButtonDown is true
                // in exactly one frame.
                Host.Click(new Vector3(Number(a[1]), Number(a[2]), 0));
                break;
        }
        // The frame that takes the input, and the next, where the game shows what follows from it.
        Frames(2);
        return true;
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse under any locale. Command has already checked every
    /// argument that reaches this method.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Frames(int count)
    {
        // Stops as soon as Quit is requested, so no frames run after quitting; Main's loop then
        // ends.
        for (int i = 0; i < count && !Host.QuitRequested; i++) Host.Frame();
    }

    /// <summary>The hand holder's cards, left to right.</summary>
    public static List<Card> Hand() => CardsUnder(HandHolderController.holder);

    /// <summary>The offered upgrade cards, left to right.</summary>
    public static List<Card> Offer() => CardsUnder(GamePlayManager.Manager == null ? null : GamePlayManager.Manager.UpgradeCanvas.transform);

    /// <summary>
    /// A null or inactive parent gives an empty list. Only direct children that hold a Card are
    /// included, sorted by world x so that index 0 is the leftmost.
    /// </summary>
    static List<Card> CardsUnder(Component parent)
    {
        if (parent == null || !parent.gameObject.activeInHierarchy) return new List<Card>();
        Transform t = parent.transform;
        return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).GetComponent<Card>())
            .Where(c => c != null).OrderBy(c => c.transform.position.x).ToList();
    }

    /// <summary>The renderer's stand-in.</summary>
    public static void Show()
    {
        // Active root canvases are the panels now shown; hidden panels and nested canvases are
        // left out.
        var lines = new List<string>
        {
            $"[{SceneManager.GetActiveScene().name}] panels: " + string.Join(", ", Host.Live<Canvas>().Where(c => c.transform.parent == null).Select(c => c.name)),
        };
        // Newlines are flattened so that each Text stays on one line of the view.
        foreach (Text text in Host.Live<Text>()) lines.Add($"  {text.name}: {text.text.Replace("\n", " ")}");
        GamePlayManager game = GamePlayManager.Manager;
        if (game != null)
        {
            // The game lines are printed only while GamePlayManager.Manager is set.
            lines.Add($"  state {game.gameState}, camera {Camera.main.transform.position}");
            lines.Add("  hand: " + string.Join(", ", Hand().Select(c => $"{c.GetType().Name}({c.manaCost}) x={c.transform.position.x:0}")));
            List<Card> offer = Offer();
            if (offer.Count > 0) lines.Add("  offer: " + string.Join(", ", offer.Select(c => c.GetType().Name)));
            // Reads the manager's private schematic field, so a building that is that same object
            // is listed as "preview".
            object preview = typeof(GamePlayManager).GetField("schematic", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game);
            foreach (BuildingAbstract b in Host.Live<BuildingAbstract>())
            {
                Vector2Int cell = FlowFieldManager.Manager.map.GetCellFromWorldPos(b.transform.position).gridIndex;
                lines.Add($"  {b.name} cell {cell} hp {b.CurrentHealth}/{b.maxHealth} {(ReferenceEquals(preview, b.gameObject) ? "preview" : "placed")}");
            }
            foreach (Unit u in Host.Live<Unit>())
            {
                // The cast drops z so that positions print as 2D.
                lines.Add($"  {u.name} at {(Vector2)u.transform.position} hp {u.CurrentHealth} speed {u.CurrentSpeed:0.0} {u.state}");
            }
        }
        Host.Output(string.Join("\n", lines));
    }

    static void MakePrefabs()
    {
        // The order here is the card-id order that AddCardToDeck indexes. Each card is a prefab on
        // layer 5, which Reset names UI.
        Type[] cards = { typeof(WallCard), typeof(PeaShooterCard), typeof(SplashCard), typeof(FreezeCard), typeof(ManaCard), typeof(HealthCard), typeof(DamageCard) };
        CardPrefabs = cards.Select(type =>
        {
            GameObject card = Prefab(type.Name, 5);
            card.AddComponent<RectTransform>().sizeDelta = new Vector2(200, 280);
            // The collider matches the 200×280 rect, and the Rigidbody2D gives the card the body
            // Unity needs for trigger contact with the DropZone.
            card.AddComponent<BoxCollider2D>().size = new Vector2(200, 280);
            card.AddComponent<Rigidbody2D>();
            card.AddComponent(type);
            return card;
        }).ToList();

        // Zero gravity keeps projectiles flying straight. Peas deal 3 damage; bombs deal 2 and
        // splash over a range of 2.
        PeaPrefab = Prefab("Pea", ProjectilesLayer);
        PeaPrefab.AddComponent<CircleCollider2D>().radius = 0.2f;
        PeaPrefab.AddComponent<Rigidbody2D>().gravityScale = 0;
        PeaPrefab.AddComponent<ProjectileBehavior>().damage = 3;
        BombPrefab = Prefab("Bomb", ProjectilesLayer);
        BombPrefab.AddComponent<CircleCollider2D>().radius = 0.3f;
        BombPrefab.AddComponent<Rigidbody2D>().gravityScale = 0;
        BombProjectileBehavior bomb = BombPrefab.AddComponent<BombProjectileBehavior>();
        bomb.damage = 2;
        bomb.SplashRange = 2;

        GameObject wall = Building("Wall");
        Wall w = wall.AddComponent<Wall>();
        w.Schematic = wall.AddComponent<SpriteRenderer>();
        // The health bar is a child 0.7 units above the wall, with its slider on the same object.
        GameObject bar = Make("HealthBar", wall.transform, 0, 0.7f);
        bar.AddComponent<RectTransform>();
        w.healthBar = bar.AddComponent<HealthBarScript>();
        w.healthBar.slider = bar.AddComponent<Slider>();

        GameObject ice = Building("IceTower");
        IceTower it = ice.AddComponent<IceTower>();
        it.maxHealth = 3;
        it.SlowMult = 0.5f;
        it.SlowRadius = 3;
        it.Schematic = ice.AddComponent<SpriteRenderer>();
        GameObject ring = Make("IceCircle", ice.transform);
        CircleCollider2D cold = ring.AddComponent<CircleCollider2D>();
        // The radius is copied once, so a later change to SlowRadius does not resize the ring. The
        // tower's private HitboxDetection gets this same collider.
        cold.radius = it.SlowRadius;
        cold.isTrigger = true;
        ring.AddComponent<IceTowerCircle>().IceHitbox = cold;
        Wire(it, "HitboxDetection", cold);

        GameObject mana = Building("ManaTower");
        mana.AddComponent<ManaTowerScript>();
        // This order must match WallCard, PeaShooterCard, SplashCard, FreezeCard and ManaCard. The
        // two shooting towers differ only in their projectile.
        BuildingPrefabs = new[] { wall, Tower("PeaShooter", PeaPrefab), Tower("SplashTower", BombPrefab), ice, mana };

        KnightPrefab = Prefab("Knight", EnemiesLayer);
        KnightPrefab.AddComponent<Rigidbody2D>().gravityScale = 0;
        // The solid circle is the knight's body, and the larger trigger capsule is its reach.
        KnightPrefab.AddComponent<CircleCollider2D>().radius = 0.4f;
        CapsuleCollider2D reach = KnightPrefab.AddComponent<CapsuleCollider2D>();
        reach.size = new Vector2(0.9f, 1.1f);
        reach.isTrigger = true;
        KnightPrefab.AddComponent<SpriteRenderer>();
        // While isAttacking is held true, the stub Animator sends "attack" to the knight every
        // second.
        KnightPrefab.AddComponent<Animator>().AddEvent("isAttacking", "attack", 1);
        KnightPrefab.AddComponent<KnightBehavior>();
    }

    static GameObject Building(string name)
    {
        GameObject building = Prefab(name, BuildingsLayer);
        building.AddComponent<BoxCollider2D>();
        return building;
    }

    static GameObject Tower(string name, GameObject projectile)
    {
        GameObject tower = Building(name);
        Animator animator = tower.AddComponent<Animator>();
        // Each SetTrigger("Attack") sends one "Attack" message 0.25 s later.
        animator.AddEvent("Attack", "Attack", 0.25f);
        testtower t = tower.AddComponent<testtower>();
        t.maxHealth = 3;
        t.AttackSpeed = 1;
        t.ShootingPower = 8;
        t.ProjectilePrefab = projectile;
        t.animator = animator;
        t.Schematic = tower.AddComponent<SpriteRenderer>();
        GameObject range = Make("Range", tower.transform);
        CircleCollider2D circle = range.AddComponent<CircleCollider2D>();
        // The range trigger has a radius of 4. The same collider goes to the ChildCollider and to
        // the tower's private HitboxDetection.
        circle.radius = 4;
        circle.isTrigger = true;
        range.AddComponent<ChildCollider>().Hitboxcollider = circle;
        Wire(t, "HitboxDetection", circle);
        t.LaunchOffset = Make("LaunchOffset", tower.transform, 0.8f, 0).transform;
        GameObject health = Make("HealthFill", tower.transform, 0, 0.7f);
        t.healthFill = health.AddComponent<RectTransform>();
        t.healthfill2 = health.AddComponent<Canvas>();
        return tower;
    }

    public static void MainMenuScene()
    {
        MakeCamera();
        GameObject soundObject = Make("SoundManager");
        SoundManager sound = soundObject.AddComponent<SoundManager>();
        // The SoundManager's private fields are filled as the inspector would fill them. Its clips
        // carry only names.
        Wire(sound, "FX", soundObject.AddComponent<AudioSource>());
        Wire(sound, "hoverFX", Clip("hover"));
        Wire(sound, "clickFX", Clip("click"));
        // Only the main panel starts active; Rules and Credits are shown by the menu's methods.
        GameObject main = Panel("MainPanel"), rules = Panel("RulesPanel", false), credits = Panel("CreditsPanel", false);
        MainMenu menu = Make("Menu").AddComponent<MainMenu>();
        Wire(menu, "mainScreen", main);
        // The rules panel goes into the menu's playScreen field.
        Wire(menu, "playScreen", rules);
        Wire(menu, "creditsScreen", credits);
        Label(main, "Title", "Defend the heart");
        MakeButton(main, "Play", menu.Play, sound);
        MakeButton(main, "Credits", menu.Credits, sound);
        MakeButton(main, "Quit", menu.QuitGame, sound);
        Label(rules, "Rules", "Drag cards up to build walls and towers, then start the wave. Any key: play. Escape: back.");
        MakeButton(rules, "Back", menu.MainMenuScreen, sound);
        Label(credits, "Credits", "Made by the developers of this project.");
        MakeButton(credits, "Back", menu.MainMenuScreen, sound);
    }

    public static void GameScene()
    {
        Camera camera = MakeCamera();
        camera.gameObject.AddComponent<CameraMovement>().camera = camera;
        CameraShake shake = camera.gameObject.AddComponent<CameraShake>();
        shake.curve = AnimationCurve.Linear(0, 1, 1, 0);
        GameObject hud = Panel("HUD");
        shake.hurtScreen = Make("HurtOverlay", hud.transform);
        // The overlay is red with zero alpha, so it starts invisible.
        shake.hurtScreen.AddComponent<Image>().color = new Color(1, 0, 0, 0);

        // The heart is tagged "Heart" and sits on the buildings layer. KillTower points at its
        // PlayerStats.
        GameObject heart = Make("Heart", layer: BuildingsLayer);
        heart.tag = "Heart";
        heart.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
        PlayerStats player = heart.AddComponent<PlayerStats>();
        player.healthText = Label(hud, "Health", "");
        heart.AddComponent<KillTower>().building = player;
        foreach (Vector2 p in new[] { new Vector2(-6, 5), new Vector2(7, -5), new Vector2(5, 11) })
        {
            // Three 2×2 rocks on the collidable layer.
            Make("Rock", null, p.x, p.y, CollidableLayer).AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
        }
        // A target on the enemies layer that towers can shoot, away from the heart at the origin.
        GameObject dummy = Make("Dummy", null, -14, -9, EnemiesLayer);
        dummy.AddComponent<Rigidbody2D>().gravityScale = 0;
        dummy.AddComponent<CircleCollider2D>().radius = 0.4f;
        dummy.AddComponent<squareUnitTest>();

        GameObject field = Make("FlowField", null, -30, -30);
        FlowFieldManager flow = field.AddComponent<FlowFieldManager>();
        // The grid is 60 × 60 cells of radius 0.5, so FlowFieldDebug draws each cell's cube 1 unit
        // across.
        flow.gridSize = new Vector2Int(60, 60);
        flow.cellRadius = 0.5f;
        flow.gridDebug = field.AddComponent<FlowFieldDebug>();
        flow.gridDebug.displayType = FlowFieldDisplayType.DestinationIcon;

        WaveManager waves = Make("WaveManager").AddComponent<WaveManager>();
        waves.unitPrefabs = new[] { KnightPrefab };
        waves.directionText = Label(hud, "Direction", "");
        waves.waveCounter = Label(hud, "Wave", "");

        GameObject managerObject = Make("GamePlayManager");
        GamePlayManager game = managerObject.AddComponent<GamePlayManager>();
        game.buildingPrefabs = BuildingPrefabs;
        // This is a copy, so changes the game makes to its pool do not alter CardPrefabs for a
        // later scene load.
        game.cardPool = new List<GameObject>(CardPrefabs);
        game.manaText = Label(hud, "Mana", "3");
        game.theme = managerObject.AddComponent<AudioSource>();
        game.clips = new[] { Clip("next wave"), Clip("new round"), Clip("placed"), Clip("cannot build here") };
        game.player = player;

        game.DeathScreen = Panel("DeathScreen", false);
        Label(game.DeathScreen, "Defeat", "The heart has fallen.");
        MakeButton(game.DeathScreen, "Restart", game.RestartGame);
        MakeButton(game.DeathScreen, "MainMenu", game.ReturnToMainMenu);
        game.CardCanvas = Panel("CardCanvas");
        MakeButton(game.CardCanvas, "NextWave", game.NextWave);
        // The DropZone is tagged CardCanvas. It is a full-screen trigger centred on its panel's
        // (960, 540).
        GameObject drop = Make("DropZone", game.CardCanvas.transform);
        drop.tag = "CardCanvas";
        drop.AddComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
        drop.AddComponent<BoxCollider2D>().isTrigger = true;
        drop.AddComponent<CanvasCardScript>();
        game.pausedMenu = Panel("PauseMenu", false);
        MakeButton(game.pausedMenu, "Resume", game.Resume);
        MakeButton(game.pausedMenu, "MainMenu", game.ReturnToMainMenu);
        MakeButton(game.pausedMenu, "Exit", game.quit);
        game.UpgradeCanvas = Panel("UpgradeCanvas", false);
        game.UpgradeCanvas.AddComponent<UpgradeHolderScript>();
        // Take passes false and Skip passes true to AddCardToDeck.
        MakeButton(game.UpgradeCanvas, "Take", () => game.AddCardToDeck(false));
        MakeButton(game.UpgradeCanvas, "Skip", () => game.AddCardToDeck(true));
        // The hand holder is a 1600×300 strip centred at (960, 160), near the bottom of the
        // screen.
        game.handHolder = Panel("HandHolder", true, 960, 160, 1600, 300).AddComponent<HandHolderController>();
    }

    /// <summary>
    /// Host prefabs get no callbacks and survive scene loads, so they are built once per Boot and
    /// shared by both scenes.
    /// </summary>
    static GameObject Prefab(string name, int layer)
    {
        GameObject prefab = Host.Prefab(name);
        prefab.layer = layer;
        return prefab;
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, int layer = 0)
    {
        var g = new GameObject(name) { layer = layer };
        g.transform.SetParent(parent);
        // The position is set after parenting, so x and y are relative to the parent, or are world
        // coordinates for a root object.
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    /// <summary>
    /// At z -10 with size 10, the stub's ScreenToWorldPoint maps one pixel to 10/540 units. The
    /// view therefore spans ±10 units vertically and about ±17.8 horizontally.
    /// </summary>
    static Camera MakeCamera()
    {
        GameObject g = Make("Main Camera");
        g.tag = "MainCamera";
        g.transform.position = new Vector3(0, 0, -10);
        Camera camera = g.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 10;
        return camera;
    }

    /// <summary>A UI panel in screen pixels, centred on (x, y).</summary>
    static GameObject Panel(string name, bool active = true, float x = 960, float y = 540, float width = 1920, float height = 1080)
    {
        GameObject panel = Make(name, null, x, y);
        panel.AddComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        panel.AddComponent<Canvas>();
        // Deactivating after the components are added hides the whole subtree from Live, Show and
        // the button lookup.
        panel.SetActive(active);
        return panel;
    }

    static Text Label(GameObject panel, string name, string content)
    {
        // Returns the Text so callers can hand it to the scripts that write it.
        Text text = Make(name, panel.transform).AddComponent<Text>();
        text.text = content;
        return text;
    }

    static void MakeButton(GameObject panel, string name, UnityAction action, SoundManager sound = null)
    {
        GameObject g = Make(name, panel.transform);
        Button button = g.AddComponent<Button>();
        button.onClick.AddListener(action);
        // Only buttons given a SoundManager get the click sound and a hover entry; in this file
        // those are the main menu's buttons.
        if (sound == null) return;
        button.onClick.AddListener(sound.ClickSound);
        hovers[g] = sound.HoverSound;
    }

    /// <summary>
    /// The clip has no audio data; its name is what the stub's PlayOneShot prints.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>Sets a private [SerializeField] field, as the inspector does.</summary>
    static void Wire(object target, string field, object value)
        => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
