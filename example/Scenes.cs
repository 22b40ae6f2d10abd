/*
 * Builds each scene's objects in code when StandInHost loads it, keyed by the names that Register
 * maps to builders. The three levels are chained one after another, and the last leads to Credits.
 * Each builder first makes the persistent container, then the objects the scripts find by name,
 * tag or layer. Serialized fields are filled through Add, which sets them by name right after
 * AddComponent. Objects that scripts later receive as templates (the enemy health bar, the enemy
 * room and the areas) are passed through StandInHost.MakePrefab.
 */
using HauntedPSX.RenderPipelines.PSX.Runtime;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;

/// <summary>
/// Lays out the game's scenes in code, as the editor's scene files would: only the objects, names,
/// tags, layers, components and serialized values that the scripts look up or are given.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layer 8 is named Obstacles in Register. Its mask, 1 &lt;&lt; 8 = 256, goes to
    /// CameraMainPivot, and the walls and the pillar are placed on it.
    /// </summary>
    public const int ObstaclesLayer = 8;

    /// <summary>
    /// The order gives both the scene names and their chain: Level_1 leads to Level_2, and Level_3
    /// leads to Credits.
    /// </summary>
    public static readonly string[] LevelNames = { "Level_1", "Level_2", "Level_3" };

    public static void Register()
    {
        StandInHost.SetLayerName(ObstaclesLayer, "Obstacles");
        StandInHost.RegisterScene("MainMenu", MainMenu);
        for (int i = 0; i < LevelNames.Length; i++)
        {
            // Copied into locals inside the loop body because a lambda that captured i would see
            // its final value, 3, for every level.
            int number = i + 1;
            // For i = 2, number is 3, which is not below 3, so the next scene is "Credits".
            string next = number < LevelNames.Length ? LevelNames[number] : "Credits";
            StandInHost.RegisterScene(LevelNames[i], () => Level(number, next));
        }
        StandInHost.RegisterScene("Credits", Credits);
    }

    /// <summary>
    /// The timer, fast mode, scene loader, black panel and music, kept across loads; every scene
    /// holds one, and a later copy destroys itself.
    /// </summary>
    private static void PersistentContainer()
    {
        // Made first in every scene, so the scripts added below always find a container, a black
        // panel and a music player.
        GameObject container = Make("Persistent Container", null, Vector3.zero, "Persistent Container");
        container.AddComponent<DontDestroyOnLoad>();
        container.AddComponent<SpeedrunController>();
        container.AddComponent<FastModeController>();

        // The black panel covers the full 1920x1080 canvas in opaque black; its controller is
        // handed to the scene loader below.
        GameObject blackPanel = MakeUi("Black Panel", container.transform, 1920f, 1080f, 0f);
        blackPanel.tag = "BlackPanel";
        blackPanel.AddComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
        BlackPanelController blackPanelController = blackPanel.AddComponent<BlackPanelController>();

        GameObject sceneLoader = Make("Scene Loader", container.transform, Vector3.zero);
        Add<SceneLoaderScript>(sceneLoader, ("blackPanelController", blackPanelController));

        // Game.Screen finds the "Music Player" tag and looks up these two child names, so they
        // must stay as written.
        GameObject musicPlayer = Make("Music Player", container.transform, Vector3.zero, "Music Player");
        Make("Area Music Source", musicPlayer.transform, Vector3.zero).AddComponent<AudioSource>();
        Make("Battle Music Source", musicPlayer.transform, Vector3.zero).AddComponent<AudioSource>();
        musicPlayer.AddComponent<MusicPlayerScript>();

        // Made with no parent, so it sits outside the container, and each scene's build makes a
        // new one.
        Make("Input Dealer", null, Vector3.zero, "Input Dealer").AddComponent<InputDealer>();
    }

    private static void AreaMusic(string name, Transform parent, string clip)
    {
        // Each music changer is an empty object whose areaMusic clip is made from the given name.
        Add<AreaMusicChangerScript>(Make(name, parent, Vector3.zero), ("areaMusic", StandInHost.MakeClip(clip)));
    }

    private static void MainMenu()
    {
        PersistentContainer();
        AreaMusic("Menu Music", null, "Menu Theme");
        GameObject canvas = MakeUi("Canvas", null, 1920f, 1080f, 0f);
        GameObject manager = Make("Menu Manager", canvas.transform, Vector3.zero);
        MainMenuScript mainMenu = manager.AddComponent<MainMenuScript>();
        // The buttons sit at y 0, -60 and -120, and their clicks call MainMenuScript's methods.
        GameObject play = MakeButton("Play Button", canvas.transform, 0f, "Play", mainMenu.Play);
        GameObject continueButton = MakeButton("Continue Button", canvas.transform, -60f, "Continue", mainMenu.Continue);
        continueButton.AddComponent<ContinueButtonColorController>();
        GameObject exit = MakeButton("Exit Button", canvas.transform, -120f, "Exit", mainMenu.Exit);
        // Game.Screen reads this marker's image alpha and matches its position against the buttons
        // to report the selection.
        GameObject marker = MakeUi("Selected Marker", canvas.transform, 20f, 20f, 0f);
        marker.AddComponent<Image>();
        // The main menu starts enabled; the pause and death menus pass false.
        Menu(manager, new[] { play, continueButton, exit }, marker, true);

        GameObject helper = MakeUi("Controls Helper", canvas.transform, 200f, 100f, -300f);
        Sprite joystickSprite = StandInHost.MakeSprite("Joystick Controls");
        // The same joystick sprite is the image's first sprite and the helper's joystickSprite
        // field.
        helper.AddComponent<Image>().sprite = joystickSprite;
        Add<ControlsHelperScript>(helper, ("keyboardSprite", StandInHost.MakeSprite("Keyboard Controls")), ("joystickSprite", joystickSprite));
    }

    private static void Level(int number, string nextLevel)
    {
        PersistentContainer();
        // The player is made first so its transform can be handed to the camera, the sky and the
        // hitboxes.
        GameObject player = Make("Player", null, Vector3.zero, "Player");

        GameObject cameraSystem = Make("Camera System", null, Vector3.zero, "Camera System");
        Add<ThirdPersonCamera>(cameraSystem, ("playerTransform", player.transform));
        // Make sets the world position after parenting, so all three nested pivots sit at the same
        // world point (0, 3, -5).
        GameObject mainPivot = Make("Cam Main Pivot", cameraSystem.transform, new Vector3(0f, 3f, -5f));
        Add<CameraMainPivot>(mainPivot, ("mask", (LayerMask)(1 << ObstaclesLayer)));
        GameObject zoomPivot = Make("Cam Zoom Pivot", mainPivot.transform, new Vector3(0f, 3f, -5f));
        Add<CameraZoomPivotController>(zoomPivot, ("playerTransform", player.transform), ("mainCameraPivot", mainPivot.transform));
        Make("Cam Shake Pivot", zoomPivot.transform, new Vector3(0f, 3f, -5f));

        // The tagged volume gets a TonemapperVolume added to its profile.
        Make("Saturation Volume", null, Vector3.zero, "Saturation Volume").AddComponent<Volume>().profile.Add<TonemapperVolume>();

        GameObject hud = MakeUi("HUD", null, 1920f, 1080f, 0f);
        // The health and stamina texts both start at "100".
        TextMeshProUGUI healthText = Text("Health Text", hud.transform, "100");
        Add<HealthBarScript>(MakeUi("Health Bar", hud.transform, 200f, 20f, 500f), ("healthText", healthText));
        TextMeshProUGUI staminaText = Text("Stamina Text", hud.transform, "100");
        // The stamina bar and its indicators sit at y 470, below the health bar at 500. The
        // indicators are passed as RectTransforms.
        RectTransform dashIndicator = (RectTransform)MakeUi("Dash Indicator", hud.transform, 60f, 20f, 470f).transform;
        RectTransform attackIndicator = (RectTransform)MakeUi("Attack Indicator", hud.transform, 100f, 20f, 470f).transform;
        Add<StaminaBarScript>(MakeUi("Stamina Bar", hud.transform, 200f, 20f, 470f), ("dashIndicator", dashIndicator), ("attackIndicator", attackIndicator), ("staminaText", staminaText));

        GameObject title = MakeUi("Area Title", null, 800f, 100f, 300f);
        // AreaTitleScript goes on the object that holds the "Level N" text.
        Text("Title Text", title.transform, "Level " + number).gameObject.AddComponent<AreaTitleScript>();

        // The pause and death screens are built before the player's state machine so their
        // controllers can be given to it.
        PauseScreenController pauseScreen = PauseScreen();
        DeathScreenController deathScreen = DeathScreen();

        player.AddComponent<CharacterController>().center = new Vector3(0f, 1f, 0f);
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        // The player walks at 5, turns at 360 and dashes at 12; enemies get 2, 180 and 8, plus 34
        // attack damage.
        Add<StatsData>(player, ("walkSpeed", 5f), ("turnSpeed", 360f), ("dashSpeed", 12f));
        Add<PlayerMovement>(player, ("debugTargetSphereTransform", Make("Debug Sphere", player.transform, Vector3.zero).transform));
        Add<PlayerStateMachine>(player, ("deathScreenController", deathScreen), ("pauseScreenController", pauseScreen),
            ("hurtAudio", StandInHost.MakeClip("Player Hurt")), ("deathAudio", StandInHost.MakeClip("Player Death")),
            ("dashAudio", StandInHost.MakeClip("Player Dash")), ("attackAudio", StandInHost.MakeClip("Player Attack")),
            ("stepAudio", StandInHost.MakeClip("Player Step")));
        // The hitbox carries the "Player" tag that PseudobattleController expects on a child of the
        // player; it is taller than the character controller, the only part that reaches the
        // pseudobattle area's ceiling volume.
        GameObject hitbox = Box("Hitbox", player.transform, new Vector3(0f, 1.25f, 0f), new Vector3(1f, 2.5f, 1f), true, "Player");
        hitbox.AddComponent<PlayerHitboxScript>();
        Hurtbox(player.transform, "Player Hurtbox");

        // The health bar template is a 1x1 root tagged "Enemy Healthbar" with a "Healthbar" child
        // 1 wide, which Game.Screen reads as 100%.
        GameObject healthbarPrefab = MakeUi("Enemy Healthbar", null, 1f, 1f, 0f);
        healthbarPrefab.tag = "Enemy Healthbar";
        MakeUi("Healthbar", healthbarPrefab.transform, 1f, 0.1f, 0f);
        healthbarPrefab.AddComponent<EnemyHealthBarScript>();
        // It becomes a prefab only after its child and script are added, and the enemies below
        // receive it as healthbarPrefab.
        StandInHost.MakePrefab(healthbarPrefab);

        GameObject startingArea = Make("Starting Area", null, Vector3.zero);
        startingArea.AddComponent<AreaScript>();
        // The starting area plays "Level N Theme" through its own music changer.
        AreaMusic("Area Music", startingArea.transform, "Level " + number + " Theme");

        // An 8-wide battle room centred at z 24, a child of the starting area.
        GameObject room = Room("Battle Room", startingArea.transform, new Vector3(0f, 0f, 24f), 8f);
        // The Grunt uses modes 0, 0 and is not a boss; the Charger uses 1, 2 and is a boss. Enemy
        // adds the room's position, so the Grunt stands at (-2, 0, 26).
        Enemy("Grunt", room.transform, new Vector3(-2f, 0f, 2f), 0, 0, false, healthbarPrefab);
        Enemy("Charger", room.transform, new Vector3(2f, 0f, 2f), 1, 2, true, healthbarPrefab);
        // The pillar is solid, not a trigger, on the obstacles layer, and sits at the room's
        // centre raised by 1.
        Box("Pillar", room.transform, room.transform.position + new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 1f), false, null).layer = ObstaclesLayer;

        Box("Wall", startingArea.transform, new Vector3(0f, 2f, -20f), new Vector3(10f, 4f, 1f), false, null).layer = ObstaclesLayer;
        // This trigger spans y 2.5 to 4. The player's hitbox, centred at 1.25 and 2.5 tall,
        // reaches exactly y 2.5 when standing on the ground.
        Box("Pseudobattle Area", startingArea.transform, new Vector3(-8f, 3.25f, -8f), new Vector3(4f, 1.5f, 4f), true, null).AddComponent<PseudobattleController>();

        GameObject heart = Box("Encased Heart", startingArea.transform, new Vector3(-6f, 1f, 0f), new Vector3(1f, 2f, 1f), true, null);
        // The heart and the portal have Animators but no state machine, so Game.PlayClips leaves
        // them alone.
        heart.AddComponent<Animator>();
        heart.AddComponent<EncasedHeartScript>();

        GameObject obstacle = Box("Breakable Obstacle", startingArea.transform, new Vector3(6f, 1f, 0f), new Vector3(1f, 2f, 1f), true, null);
        obstacle.AddComponent<AudioSource>();
        // The mesh and particles are passed as child GameObjects at the obstacle's own position.
        Add<BreakableObstacleScript>(obstacle, ("mesh", Make("Mesh", obstacle.transform, new Vector3(6f, 1f, 0f))),
            ("particles", Make("Particles", obstacle.transform, new Vector3(6f, 1f, 0f))), ("breakAudio", StandInHost.MakeClip("Rock Break")));

        GameObject portal = Box("Next Level Portal", startingArea.transform, new Vector3(1.5f, 1f, -8f), new Vector3(1f, 2f, 1f), true, null);
        portal.AddComponent<Animator>();
        // The portal's target comes from Register's chain.
        Add<NextLevelPortalScript>(portal, ("nextLevelName", nextLevel));

        // The enemy room template is 6 wide at the origin, with one grunt 2 ahead. After
        // MakePrefab it is the only entry of every spawner's enemiesList.
        GameObject enemyRoom = Room("Enemy Room", null, Vector3.zero, 6f);
        Enemy("Spawned Grunt", enemyRoom.transform, new Vector3(0f, 0f, 2f), 0, 0, false, healthbarPrefab);
        StandInHost.MakePrefab(enemyRoom);
        GameObject[][] areas = new GameObject[6][];
        for (int i = 0; i < 6; i++)
        {
            // Even indexes make arenas and odd ones corridors, and i / 2 + 1 gives the level: i =
            // 0 is "Arena L1", i = 1 "Corridor L1", i = 5 "Corridor L3".
            string kind = i % 2 == 0 ? "Arena" : "Corridor";
            GameObject area = Make(kind + " L" + (i / 2 + 1), null, Vector3.zero);
            area.AddComponent<AreaScript>();
            AreaMusic("Area Music", area.transform, kind + " Theme");
            GameObject spawner = Make("Enemy Spawner", area.transform, new Vector3(0f, 0f, 6f));
            spawner.AddComponent<Renderer>();
            Add<EnemySpawnerScript>(spawner, ("enemiesList", new[] { enemyRoom }));
            // Each template is wrapped in a one-element array to fill the matching
            // AreaManagerScript field.
            areas[i] = new[] { StandInHost.MakePrefab(area) };
        }
        // Indexes 0 to 5 map to the level one, two and three arena and corridor fields in turn,
        // with two areas per level.
        Add<AreaManagerScript>(Make("Area Manager", null, Vector3.zero), ("startingArea", startingArea),
            ("levelOneArenaArray", areas[0]), ("levelOneCorridorArray", areas[1]),
            ("levelTwoArenaArray", areas[2]), ("levelTwoCorridorArray", areas[3]),
            ("levelThreeArenaArray", areas[4]), ("levelThreeCorridorArray", areas[5]),
            ("numberOfAreasL1", 2), ("numberOfAreasL2", 2), ("numberOfAreasL3", 2));

        // The sky follows the player's transform.
        Add<SkyController>(Make("Sky", null, Vector3.zero), ("targetTransform", player.transform));
        GameObject water = Make("Water", null, new Vector3(0f, -1f, 0f));
        water.AddComponent<Renderer>();
        Add<TextureOffsetScipt>(water, ("xspeed", 0.1f), ("zspeed", 0.05f));
        Make("Billboard", null, new Vector3(0f, 2f, 20f)).AddComponent<LookAtCameraScript>();
        Make("Elevator", null, new Vector3(10f, 0f, 10f)).AddComponent<ElevatorScript>();
        Make("Upgrades", null, Vector3.zero).AddComponent<UpgradeData>();
    }

    private static PauseScreenController PauseScreen()
    {
        GameObject screen = MakeUi("Pause Screen", null, 1920f, 1080f, 0f);
        Text("Pause Text", screen.transform, "Paused");
        GameObject menu = MakeUi("Pause Menu", screen.transform, 400f, 300f, 0f);
        // These buttons are made without listeners and wired once PauseMenuScript exists, because
        // MakeButton skips a null onClick.
        GameObject continueButton = MakeButton("Continue Button", menu.transform, 0f, "Continue", null);
        GameObject quit = MakeButton("Quit Level Button", menu.transform, -60f, "Quit Level", null);
        GameObject fast = MakeButton("Fast Mode Button", menu.transform, -120f, "Fast Mode", null);
        // Found by "Text (TMP)", the name MakeButton gives every label.
        fast.transform.Find("Text (TMP)").gameObject.AddComponent<UITextboxController>();
        GameObject marker = MakeUi("Selected Marker", menu.transform, 20f, 20f, 0f);
        marker.AddComponent<Image>();
        PauseMenuScript pauseMenu = menu.AddComponent<PauseMenuScript>();
        continueButton.GetComponent<Button>().onClick.AddListener(pauseMenu.Continue);
        quit.GetComponent<Button>().onClick.AddListener(pauseMenu.QuitLevel);
        fast.GetComponent<Button>().onClick.AddListener(pauseMenu.FastMode);
        // The menu's MenuController lives on a separate manager object and starts disabled.
        Menu(Make("Pause Menu Manager", screen.transform, Vector3.zero), new[] { continueButton, quit, fast }, marker, false);
        return screen.AddComponent<PauseScreenController>();
    }

    private static DeathScreenController DeathScreen()
    {
        GameObject screen = MakeUi("Death Screen", null, 1920f, 1080f, 0f);
        Text("Death Text", screen.transform, "You Died");
        GameObject menu = MakeUi("Death Menu", screen.transform, 400f, 300f, 0f);
        // DeathMenuScript is added before the buttons so its methods can be passed to MakeButton
        // directly.
        DeathMenuScript deathMenu = menu.AddComponent<DeathMenuScript>();
        GameObject giveUp = MakeButton("Give Up Button", menu.transform, 0f, "Give Up", deathMenu.GiveUp);
        GameObject retry = MakeButton("Retry Button", menu.transform, -60f, "Retry", deathMenu.Retry);
        GameObject marker = MakeUi("Selected Marker", menu.transform, 20f, 20f, 0f);
        marker.AddComponent<Image>();
        Menu(Make("Death Menu Manager", screen.transform, Vector3.zero), new[] { giveUp, retry }, marker, false);
        return screen.AddComponent<DeathScreenController>();
    }

    private static void Credits()
    {
        PersistentContainer();
        AreaMusic("Credits Music", null, "Credits Theme");
        GameObject credits = MakeUi("Credits Text", null, 800f, 1200f, 0f);
        // The credits scroll from y -600 to 600 over 10 s, then load MainMenu after a further 2 s.
        Add<CreditsScript>(credits, ("startY", -600f), ("finalY", 600f), ("durationTime", 10f),
            ("goDifferentSceneWhenFinished", true), ("differentSceneTime", 2f), ("differentSceneName", "MainMenu"));
        // The final time text starts empty and is filled by SpeedrunTextScript.
        Text("Final Time", credits.transform, "").gameObject.AddComponent<SpeedrunTextScript>();
    }

    private static GameObject Room(string name, Transform parent, Vector3 position, float size)
    {
        // A trigger box size by 3 by size, tagged "Battle Room". Its collider centre is raised
        // 1.5, so it spans y 0 to 3 above the room's origin.
        GameObject room = Box(name, parent, position, new Vector3(size, 3f, size), true, "Battle Room");
        room.GetComponent<BoxCollider>().center = new Vector3(0f, 1.5f, 0f);
        Add<RoomController>(room, ("areaMusicClip", StandInHost.MakeClip("Area Theme")), ("battleMusicClip", StandInHost.MakeClip("Battle Theme")), ("shouldPlayBattleMusic", true));
        // The doors sit half a size either way along z: for the 8-wide room at z 24, the enter
        // door is at 20 and the exit door at 28.
        Make("Enter Door", room.transform, position + new Vector3(0f, 0f, -size / 2f));
        Make("Exit Door", room.transform, position + new Vector3(0f, 0f, size / 2f));
        return room;
    }

    private static void Enemy(string name, Transform room, Vector3 localPosition, int attackMode, int movementMode, bool isBoss, GameObject healthbarPrefab)
    {
        // Make takes a world position, so the room's position is added to the local offset.
        GameObject enemy = Make(name, room, room.position + localPosition, "NPC");
        // Turned 180° about y to face -z, toward the room's enter door.
        enemy.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        enemy.AddComponent<CharacterController>().center = new Vector3(0f, 1f, 0f);
        enemy.AddComponent<Animator>();
        enemy.AddComponent<AudioSource>();
        Add<StatsData>(enemy, ("walkSpeed", 2f), ("turnSpeed", 180f), ("attackDamage", 34f), ("dashSpeed", 8f));
        Add<EnemyMovement>(enemy, ("debugTargetSphereTransform", Make("Debug Sphere", enemy.transform, enemy.transform.position).transform));
        Add<EnemyStateMachine>(enemy, ("preferredAttackMode", attackMode), ("preferredMovementMode", movementMode), ("isBoss", isBoss),
            ("healthbarPrefab", healthbarPrefab), ("hurtAudio", StandInHost.MakeClip("Enemy Hurt")), ("deathAudio", StandInHost.MakeClip("Enemy Death")),
            ("dashAudio", StandInHost.MakeClip("Enemy Dash")), ("attackAudio", StandInHost.MakeClip("Enemy Attack")), ("stepAudio", StandInHost.MakeClip("Enemy Step")));
        // The hitbox is centred 1 above the enemy and given the "Untagged" tag explicitly.
        Box("Hitbox", enemy.transform, enemy.transform.position + new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 1f), true, "Untagged").AddComponent<EnemyHitboxScript>();
        Hurtbox(enemy.transform, "Enemy Hurtbox");
    }

    /// <summary>
    /// The attack's reach in front of a creature, hidden until its attack clip shows it.
    /// </summary>
    private static void Hurtbox(Transform creature, string tag)
    {
        // TransformPoint follows the creature's rotation, so the hurtbox sits 1 ahead and 1 up
        // even for an enemy turned 180°. It starts inactive until PlayClips shows it.
        GameObject hurtbox = Box("Hurtbox", creature, creature.TransformPoint(new Vector3(0f, 1f, 1f)), new Vector3(1.5f, 2f, 1.5f), true, tag);
        hurtbox.AddComponent<HurtboxData>();
        hurtbox.SetActive(false);
    }

    private static void Menu(GameObject manager, GameObject[] buttons, GameObject marker, bool startEnabled)
    {
        MenuController menu = manager.AddComponent<MenuController>();
        menu.buttonArray = buttons;
        // buttonMarker and startEnabled are non-public, so they are set by name; buttonArray is
        // assigned directly.
        StandInHost.Set(menu, "buttonMarker", marker);
        StandInHost.Set(menu, "startEnabled", startEnabled);
    }

    private static GameObject MakeButton(string name, Transform parent, float y, string label, UnityAction onClick)
    {
        // Every button is 300x50 at the given y, with a label child named "Text (TMP)".
        GameObject button = MakeUi(name, parent, 300f, 50f, y);
        button.AddComponent<Image>();
        Button buttonComponent = button.AddComponent<Button>();
        if (onClick != null)
        {
            buttonComponent.onClick.AddListener(onClick);
        }
        Text("Text (TMP)", button.transform, label);
        return button;
    }

    private static TextMeshProUGUI Text(string name, Transform parent, string text)
    {
        // Every label is 300x50 at y 0 within its parent.
        TextMeshProUGUI label = MakeUi(name, parent, 300f, 50f, 0f).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    private static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, bool isTrigger, string tag)
    {
        GameObject box = Make(name, parent, position, tag);
        BoxCollider collider = box.AddComponent<BoxCollider>();
        collider.size = size;
        // Triggers are used for volumes and hitboxes; walls and the pillar pass false and stay
        // solid.
        collider.isTrigger = isTrigger;
        return box;
    }

    private static GameObject Make(string name, Transform parent, Vector3 position, string tag = null)
    {
        GameObject gameObject = new GameObject(name);
        // A null tag becomes "Untagged".
        gameObject.tag = tag ?? "Untagged";
        gameObject.transform.SetParent(parent, false);
        // This is the world position, set after parenting, so callers such as Enemy pass world
        // coordinates.
        gameObject.transform.position = position;
        return gameObject;
    }

    private static GameObject MakeUi(string name, Transform parent, float width, float height, float y)
    {
        GameObject gameObject = StandInHost.MakeUiObject(name);
        gameObject.transform.SetParent(parent, false);
        // MakeUi sets only the local y; x and z stay 0.
        gameObject.transform.localPosition = new Vector3(0f, y, 0f);
        ((RectTransform)gameObject.transform).sizeDelta = new Vector2(width, height);
        return gameObject;
    }

    private static T Add<T>(GameObject gameObject, params (string field, object value)[] fields) where T : Component
    {
        // Each named field is set after the component is added, so the component exists before its
        // values are filled in.
        T component = gameObject.AddComponent<T>();
        foreach ((string field, object value) in fields)
        {
            StandInHost.Set(component, field, value);
        }
        return component;
    }
}
