/*
 * Registers the game's identity and one builder per scene with EngineLoop, which runs a builder
 * each time its scene loads, after destroying the previous scene's objects that were not kept.
 * Home and GamePlay build UI trees whose panels mostly start inactive, then hand those objects to
 * script fields. GamePlay also builds two inactive mode roots, track and arena, each with a loader
 * holding tracks, spawn points and car prefabs; the prefabs are taken out of the scene so only
 * their copies wake. The colour arrays and the GameOver object are shared by several scripts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes' builders: the objects the scripts look up by name, tag and child index, with their
/// public fields wired as the editor would. Art is blank placeholders named after what they show.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The ad manager appends this identifier to the address it checks the connection against.
        Application.identifier = "com.example.topdowndriving";
        Application.productName = "Top-Down Driving";
        // These names are what SceneManager.LoadScene must be given; adding a name twice keeps the
        // later builder.
        EngineLoop.AddScene("Splash", Splash);
        EngineLoop.AddScene("Home", Home);
        EngineLoop.AddScene("GamePlay", GamePlay);
    }

    /// <summary>
    /// Each object starts as a scene root and moves under parent if one is given. Switching it off
    /// here means its scripts are not woken when the scene loads; they get Awake only when
    /// something later sets it active.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true, string tag = "Untagged")
    {
        var gameObject = new GameObject(name) { tag = tag };
        if (parent != null) gameObject.transform.SetParent(parent);
        if (!active) gameObject.SetActive(false);
        return gameObject;
    }

    static Sprite Art(string name)
    {
        // A 1×1 texture with its whole area as the sprite and the pivot at the bottom-left corner.
        var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0, 0));
        sprite.name = name;
        return sprite;
    }

    static void Splash()
    {
        Make("MainCamera", tag: "MainCamera").AddComponent<Camera>();
        var image = Make("SplashImage").AddComponent<Image>();
        image.sprite = Art("Phone");
        var splash = Make("SplashScreen").AddComponent<SplashScreen>();
        splash.image = image;
        splash.MiTab = Art("MiTab");
    }

    static void Home()
    {
        Make("MainCamera", tag: "MainCamera").AddComponent<Camera>();
        var canvas = Make("MainCanvas").transform;
        var main = Make("MainHomePanel", canvas);
        main.AddComponent<Animator>();
        var content = Make("Content", main.transform);
        var indicator = Make("PageIndicator", main.transform);
        indicator.AddComponent<Image>();
        var modePanel = Make("Game_Mode_Panel", canvas, false);
        Make("ModeBox", modePanel.transform);
        var carPanel = Make("Game_Car_Panel", canvas, false);
        var carBox = Make("CarBox", carPanel.transform).transform;
        Make("Title", carBox);
        Make("Diamonds", carBox).AddComponent<Text>();
        var carButtons = Make("CarButtons", carBox).transform;
        // These four slots line up by index with carPrice below and with the four car prefabs Cars
        // makes for GamePlay, so change the counts together. Car pictures start hidden and locks
        // shown.
        var cars = new GameObject[4];
        var locks = new GameObject[4];
        for (int i = 0; i < cars.Length; i++)
        {
            var button = Make("CarButton" + i, carButtons);
            button.AddComponent<Image>();
            cars[i] = Make("Car" + i, button.transform, false);
            locks[i] = Make("Lock" + i, button.transform);
        }
        var settings = Make("Game_Setting_Panel", canvas, false);
        settings.AddComponent<Animator>();
        // Child order here is the order of child indices, so keep Title, LeftButton, RightButton
        // and Markers in this sequence for scripts that reach them by index.
        var leftRight = Make("ControlSettingLeftRight", settings.transform).transform;
        Make("Title", leftRight);
        Make("LeftButton", leftRight);
        Make("RightButton", leftRight);
        var markers = Make("Markers", leftRight).transform;
        Make("MarkerFrame", markers);
        Make("LeftMarker", markers);
        Make("RightMarker", markers);
        var spin = Make("Spin", settings.transform).AddComponent<Image>();
        var tap = Make("Tap", settings.transform).AddComponent<Image>();
        var sound = Make("SoundButton", settings.transform);
        sound.AddComponent<Image>();
        var exit = Make("ExitDialog", canvas, false);
        var coin = Make("CoinDialog", canvas, false);
        var noInternet = Make("NoInternetDialog", canvas, false);
        var adImage = Make("OfflineAd", canvas, false).AddComponent<Image>();
        var label = Make("HomePageGameLable", canvas);
        Make("RateButton", canvas);
        Make("ShareButton", canvas);
        Make("RemoveAdsButton", canvas);
        var loader = Make("Loader", canvas, false);

        var sounds = Make("Soundmanager");
        // One child per sound, each with its own AudioSource; all exist before Soundmanager wakes,
        // since the scene's Awake calls run only after the builder returns.
        foreach (string name in new[] { "BackgroundMusic", "ButtonClick", "CarCrash", "CoinCollect", "ClockTick" })
            Make(name, sounds.transform).AddComponent<AudioSource>();
        sounds.AddComponent<Soundmanager>();

        var gameManager = Make("GameManager").AddComponent<GameManager>();
        // The two control-choice buttons live inside the settings panel, so they stay inactive
        // until that panel is shown.
        gameManager.steeringControlBtn = Make("SteeringControlButton", settings.transform).AddComponent<Button>();
        gameManager.dragControlButton = Make("DragControlButton", settings.transform).AddComponent<Button>();
        gameManager.CarPanel = carPanel;
        gameManager.carPrice = new[] { 0, 100, 200, 300 };
        gameManager.cars = cars;
        gameManager.carLock = locks;
        gameManager.adImage = adImage;
        gameManager.HomePageGameLable = label;
        gameManager.exitDailog = exit;
        gameManager.gameModepanel = modePanel;
        gameManager.gameSettingPanel = settings;
        gameManager.coinDailog = coin;
        gameManager.nointernetdailog = noInternet;

        var canvasManager = Make("CanvasManager").AddComponent<CanvasManager>();
        canvasManager.Content = content;
        canvasManager.MainHomePanel = main;
        canvasManager.indicator1 = Art("PageOne");
        canvasManager.indicator2 = Art("PageTwo");
        canvasManager.IndicatorSprite = indicator;
        canvasManager.Loader = loader;
        canvasManager.Spin = spin;
        canvasManager.Tap = tap;
        canvasManager.soundOn = Art("SoundOn");
        canvasManager.soundOff = Art("SoundOff");
        canvasManager.SoundObject = sound;
        canvasManager.ControlSettingLeftRight = leftRight.gameObject;
        canvasManager.gameModepanel = modePanel;

        // After the first visit to Home, each later visit builds another AdsManager; the kept one
        // still holds Instance, so the new one destroys itself in Awake.
        Make("ReadJson").AddComponent<ReadJson>();
        Make("Purchaser").AddComponent<Purchaser>();
        Make("AdsManager").AddComponent<GoogleMobileAdsDemoScript1>();
    }

    static void GamePlay()
    {
        Make("MainCamera", tag: "MainCamera").AddComponent<Camera>();
        var canvas = Make("MainCanvas").transform;
        var gameOver = Make("GameOver", canvas, false);
        gameOver.AddComponent<Text>().text = "Game Over";
        var noConnection = Make("NoConnectionDialog", canvas, false);
        var controlsRoot = Make("Controls", canvas).transform;
        // The order matters: index 2 is the steering wheel and 5 the tap steering, the two handed
        // to each track-mode car; InputSystem gets all six.
        var controls = new[] { "PedalsLeft", "ArrowsLeft", "SteeringWheel", "PedalsRight", "ArrowsRight", "TapSteering" }
            .Select(name => Make(name, controlsRoot, false)).ToArray();
        controls[2].AddComponent<SteeringWheel>();
        // The wheel's centre, in the same units as press and drag points: pressing at (273, 174)
        // reads angle 0, dragging to (173, 274) reads 90, and DeltaAngle(90, 0) turns the wheel by
        // -90.
        controls[2].transform.position = new Vector3(173, 174, 0);
        foreach (string name in new[] { "ContinueButton", "RetryButton", "HomeButton", "PauseButton" })
            Make(name, canvas);
        var loading = Make("LoadingScreen", canvas, false);
        Make("LoadingIcon", loading.transform).AddComponent<RotateRoundScript>();
        Make("StartHint", canvas).AddComponent<Done_DestroyByTime>().lifetime = 3f;

        // Three colours each, shared as the same arrays by both loaders and MainUtility, so one
        // change reaches all three.
        var camColors = new[] { new Color(0.2f, 0.3f, 0.5f), new Color(0.3f, 0.5f, 0.2f), new Color(0.5f, 0.2f, 0.3f) };
        var pathColors = new[] { new Color(0.9f, 0.8f, 0.2f), new Color(0.2f, 0.8f, 0.9f), new Color(0.9f, 0.3f, 0.8f) };

        // Both mode roots start inactive, so their loaders and children wake only when something
        // sets a root active; InputSystem gets them in the order track, arena.
        var trackRoot = Make("TrackMode", null, false);
        var trackLoader = trackRoot.AddComponent<TrackLoader>();
        trackLoader.trackList = Enumerable.Range(0, 3).Select(i => Track("Track" + i, trackRoot.transform, true)).ToArray();
        // Six points alternating angle 0 and 180: point 1 sits at (10, 20) facing 180, point 2 at
        // (20, -20) facing 0.
        trackLoader.spawnPointList = Enumerable.Range(0, 6).Select(i => SpawnPoint(trackRoot.transform, i, i % 2 == 0 ? 0 : 180)).ToArray();
        trackLoader.carList = Cars(gameOver.GetComponent<Text>(), new[] { controls[2], controls[5] });
        trackLoader.camColors = camColors;
        trackLoader.pathColors = pathColors;

        var arenaRoot = Make("ArenaMode", null, false);
        var arenaLoader = arenaRoot.AddComponent<Arena_TrackLoader>();
        arenaLoader.trackList = Enumerable.Range(0, 2).Select(i => Track("ArenaTrack" + i, arenaRoot.transform, false)).ToArray();
        arenaLoader.spawnPointList = Enumerable.Range(0, 2).Select(i => SpawnPoint(arenaRoot.transform, i, 0)).ToArray();
        arenaLoader.carList = Cars(null, null);
        arenaLoader.camColors = camColors;
        arenaLoader.pathColors = pathColors;
        Make("FollowCamera", arenaRoot.transform).AddComponent<CameraFollow>();

        var inputSystem = Make("InputSystem").AddComponent<InputSystem>();
        inputSystem.gameOverTXT = gameOver;
        inputSystem.no_connection_dailog = noConnection;
        inputSystem.Controls = controls;
        inputSystem.GameModeTrack = new[] { trackRoot, arenaRoot };
        var mainUtility = Make("MainUtility").AddComponent<MainUtility>();
        mainUtility.gameOverTXT = gameOver;
        mainUtility.camColors = camColors;
        mainUtility.pathColors = pathColors;
    }

    /// <summary>Walls ("Obstacle"), a top ("toppart") and, on the tracks of track mode, a bridge.</summary>
    static GameObject Track(string name, Transform parent, bool bridge)
    {
        // Tracks start inactive. Walls carry the Obstacle tag, which Car checks on collision to
        // end a run.
        var track = Make(name, parent, false);
        foreach (string wall in new[] { "WallLeft", "WallRight" })
            Make(wall, track.transform, tag: "Obstacle").AddComponent<SpriteRenderer>();
        Make("Top", track.transform, tag: "toppart").AddComponent<SpriteRenderer>();
        if (bridge)
        {
            var bridgeObject = Make("Bridge", track.transform);
            bridgeObject.AddComponent<SpriteRenderer>().sortingOrder = 1;
            foreach (string part in new[] { "Down", "Up" })
            {
                // Down gets the "downpart" tag and Up "uperpart"; each has a Collider2D, which the
                // host's "trigger" command passes to the player car.
                var side = Make("Bridge" + part, bridgeObject.transform, tag: part == "Down" ? "downpart" : "uperpart");
                side.AddComponent<Collider2D>();
                Make("BridgeShadow" + part, side.transform);
            }
        }
        return track;
    }

    static GameObject SpawnPoint(Transform parent, int index, float angle)
    {
        var point = Make("SpawnPoint" + index, parent);
        // x is index × 10; y is -20 facing 0 and 20 for any other angle, so SpawnPoint(root, 3,
        // 180) lands at (30, 20).
        point.transform.position = new Vector3(index * 10, angle == 0 ? -20 : 20, 0);
        point.transform.rotation = Quaternion.Euler(0, 0, angle);
        return point;
    }

    /// <summary>Car prefabs, one per car of the shop. Track mode's (given controls) also carry CarController.</summary>
    static GameObject[] Cars(Text gameOver, GameObject[] controls)
    {
        return Enumerable.Range(0, 4).Select(i =>
        {
            var car = Make("PlayerCar" + i, tag: "PlayerCar");
            // The engine moves each active Rigidbody2D by its velocity every frame, which is how
            // Car's velocity becomes motion.
            car.AddComponent<Rigidbody2D>();
            if (controls != null)
            {
                var controller = car.AddComponent<CarController>();
                controller.maxSteeringAngle = 45;
                controller.carSpeed = 6;
                controller.Controls = controls;
                controller.gameOverTXT = gameOver;
            }
            car.AddComponent<Car>();
            // Taken out of the roots before the scene's Awake pass, so the prefab itself never
            // wakes or updates; only copies made by Instantiate do.
            return EngineLoop.Prefab(car);
        }).ToArray();
    }
}
