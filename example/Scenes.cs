using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the Menu and Game scenes as their scene files would, with the Inspector values set and
/// each button wired to its handler.
/// </summary>
public static class Scenes
{
    /// <summary>Where the banner feeds are read: the sample feeds, the ad server's stand-in.</summary>
    public static string FeedFolder = "stubs/feed";

    /// <summary>A new start of the game on the given screen: loads the Menu scene and runs its first frame.</summary>
    public static void Start(string prefsFile, int width, int height)
    {
        Player.Reset(prefsFile);
        Screen.width = width;
        Screen.height = height;
        Player.SceneBuilder = Build;
        Application.LoadLevel("Menu");
        Player.Frame();
    }

    private static void Build(string level)
    {
        if (level == "Menu")
            Menu();
        else if (level == "Game")
            Game();
    }

    private static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        go.SetActive(active);
        return go;
    }

    private static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    private static GameObject Button(string name, GameObject parent, MonoBehaviour target, string method, float x = 0, float y = 0)
    {
        var button = Make(name, parent.transform, x, y);
        var ui = button.AddComponent<UIButton>();
        ui.target = target;
        ui.method = method;
        return button;
    }

    private static void Menu()
    {
        var window = new GameObject("PreCloseWindow");
        Player.Asset(window);
        var actions = window.AddComponent<PrecloseActions>();
        foreach (var name in new[] { "Yes", "No", "Rate" })
            Button(name, window, actions, "ButtonClick");

        var manager = Add<GameManager>("GameManager");
        manager.EditorWidth = 1280;
        manager.EditorHeight = 720;
        manager.BundleId = "com.example.policechase";
        manager.JsonUrl = "file://" + FeedFolder + "/main.json";
        manager.IasStaticAds = "file://" + FeedFolder + "/backscreen.json";
        manager.PreCloseWindow = window;

        Add<LoadingScript>("Loading");

        var buttons = Add<MenuButtons>("MenuButtons");
        var screens = buttons.UiScreens = new Screens
        {
            Menu = Make("Menu"),
            Levels = Make("Levels", active: false),
            Settings = Make("Settings", active: false)
        };
        foreach (var name in new[] { "Levels", "Settings", "Rate", "More Games" })
            Button(name, screens.Menu, buttons, "Buttons");
        for (int i = 0; i < 20; i++)
            Button(i.ToString(), screens.Levels, buttons, "LevelButtons");
        foreach (var name in new[] { "Music", "Sound", "Control" })
            Button(name, screens.Settings, buttons, "Buttons");
        Button("Back", screens.Levels, buttons, "Buttons");
        Button("Back", screens.Settings, buttons, "Buttons");
        buttons._Labels = new Labels
        {
            MusicLabel = Add<UILabel>("MusicLabel", screens.Settings.transform),
            SoundLabel = Add<UILabel>("SoundLabel", screens.Settings.transform),
            ControlLabel = Add<UILabel>("ControlLabel", screens.Settings.transform)
        };
    }

    /// <summary>Four wheels under the car's body, named after it (PoliceWheelRl, ...).</summary>
    private static AiCar Car(GameObject body, float topSpeed)
    {
        body.tag = "AI";
        body.AddComponent<Rigidbody>();
        WheelCollider Wheel(string name)
        {
            var wheel = Add<WheelCollider>(body.name + name, body.transform);
            wheel.radius = 0.4f;
            return wheel;
        }
        return new AiCar
        {
            WheelFl = Wheel("WheelFl"),
            WheelFr = Wheel("WheelFr"),
            WheelRl = Wheel("WheelRl"),
            WheelRr = Wheel("WheelRr"),
            CenterOfMass = new Vector3(0, -0.5f, 0),
            TopSpeed = topSpeed,
            DeccelerationSpeed = 30,
            MaxTorque = 60,
            MaxSteer = 20
        };
    }

    /// <summary>A path whose nodes are its children; the editor's gizmo pass builds the list that
    /// the scene file keeps.</summary>
    private static PathScript Path(string name, params Vector3[] nodes)
    {
        var path = Add<PathScript>(name);
        path.path = new List<Transform>();
        for (int i = 0; i < nodes.Length; i++)
            Make("Node" + i, path.transform, nodes[i].x, nodes[i].y, nodes[i].z);
        path.gameObject.SendMessage("OnDrawGizmos");
        return path;
    }

    private static void Game()
    {
        // The road runs along z: path node i at z = 40 i, the police spawn position i 30 behind it.
        var road = new Vector3[24];
        for (int i = 0; i < road.Length; i++)
            road[i] = new Vector3(0, 0, 40 * i);
        var positions = Make("Positions");
        for (int i = 0; i < 20; i++)
            Make("Position" + (i + 1), positions.transform, 0, 0, 40 * i - 30);
        var respawnPoints = Make("RespawnPoints");
        for (int i = 0; i < 5; i++)
            Make("RespawnPoint" + i, respawnPoints.transform, 0, 0, 200 * i);
        Add<GameTools>("GameTools").RespawnPointsParent = respawnPoints.transform;

        var thiefBody = Make("Thief");
        var thief = thiefBody.AddComponent<AICarScript>();
        thief.ACar = Car(thiefBody, 100);
        thief.ACar.PathGroup = Path("ThiefPath", road);
        thief.ACar.Distance = 5;
        thief.redSensorLength = 10;
        thief.sLength = 10;
        thief.frontSensorAngle = 30;

        var trafficBody = Make("Traffic", null, 20, 0, 0);
        var traffic = trafficBody.AddComponent<SecondaryCars>();
        var trafficCar = Car(trafficBody, 40);
        traffic.wheelFL = trafficCar.WheelFl;
        traffic.wheelFR = trafficCar.WheelFr;
        traffic.wheelRL = trafficCar.WheelRl;
        traffic.wheelRR = trafficCar.WheelRr;
        traffic.topSpeed = 40;
        traffic.pathGroup = Path("TrafficPath", new Vector3(20, 0, 0), new Vector3(20, 0, 60), new Vector3(40, 0, 60), new Vector3(40, 0, 0));

        var obstacle = Add<SphereCollider>("Obstacle");
        obstacle.gameObject.tag = "obstacle";
        obstacle.radius = 1.5f;
        obstacle.transform.position = new Vector3(100, 0, 0);

        var policeBody = Make("Police");
        policeBody.AddComponent<AudioSource>();
        var police = policeBody.AddComponent<PoliceCar>();
        police.aCar = Car(policeBody, 150);
        police.rigidbody.isKinematic = true;
        policeBody.tag = "Player";
        police.Thief = thiefBody.transform;
        police.positions = positions.transform;
        police.MaxHorizontalValue = 1;

        var lights = Add<EmergencyLights>("EmergencyLights", policeBody.transform);
        lights.Red = Add<Light>("Red", lights.transform);
        lights.Blue = Add<Light>("Blue", lights.transform);
        lights.Red.gameObject.SetActive(false);
        lights.Blue.gameObject.SetActive(false);
        lights.Speed = 1;

        var camera = Add<Camera>("Main Camera");
        camera.gameObject.tag = "MainCamera";
        camera.gameObject.AddComponent<BlurEffect>().enabled = false;
        var follow = camera.gameObject.AddComponent<SmoothFollow>();
        follow.target = policeBody.transform;

        Add<FPSDisplay>("FPS").fpsLabel = Add<TextMesh>("FPSLabel");

        var uiButtons = Add<UIButtons>("UI");
        var ui = uiButtons.UiElemtnts = new UIButtons.UIElemtnts { UiRoot = uiButtons.gameObject };
        var root = ui.UiRoot;

        var gameUi = ui.GameUi = Make("GameUi", root.transform);
        police.UiElemtnts = new PoliceCar.Ui
        {
            GameUi = gameUi,
            DistanceFromThiefLabel = Add<UILabel>("Distance", gameUi.transform),
            WinSprite = Add<UI2DSprite>("WinSprite", gameUi.transform),
            WonWindow = Make("WonWindow", root.transform, active: false),
            GameOverWindow = Make("GameOverWindow", root.transform, active: false)
        };
        Button("Pause", gameUi, uiButtons, "Buttons", 600, 300).AddComponent<Scaler>().Execute = Scaler.Execution.OnStart;
        var reset = Button("Reset", gameUi, police, "ResetPos");
        reset.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        var grow = reset.AddComponent<ScaleAnim>();
        grow.Scale = Vector3.one;
        grow.ScaleBefore = true;
        grow.Speed = 2;
        ui.Arrows = Make("Arrows", gameUi.transform);
        var gaz = Make("Gaz", gameUi.transform, 500, -300);
        var tormuz = Make("Tormuz", gameUi.transform, -500, -300);
        foreach (var pedal in new[] { gaz, tormuz, Make("Left", ui.Arrows.transform), Make("Right", ui.Arrows.transform) })
            pedal.AddComponent<GazTormuz>()._policeCar = police;
        gaz.AddComponent<Scaler>().OnlyPosition = true;
        tormuz.AddComponent<Scaler>().Execute = Scaler.Execution.OnUpdate;

        var pause = ui.PauseWindow = Make("PauseWindow", root.transform, 0, -400, active: false);
        foreach (var name in new[] { "Resume", "Menu", "PlayAgain", "Exit", "Rate", "Music", "Sound", "Control" })
            Button(name, pause, uiButtons, "Buttons");
        ui.MusicLabel = Add<UILabel>("MusicLabel", pause.transform);
        ui.SoundLabel = Add<UILabel>("SoundLabel", pause.transform);
        ui.ControlLabel = Add<UILabel>("ControlLabel", pause.transform);
        ui.ArrowControl = Make("ArrowControl", pause.transform);
        ui.TiltControl = Make("TiltControl", pause.transform);
        var slide = pause.AddComponent<AnimScript>();
        slide.Direction = Vector3.up;
        slide.Delta = new Vector3(0, 400, 0);
        slide.Speed = 2;

        var won = police.UiElemtnts.WonWindow;
        foreach (var name in new[] { "Next Level", "PlayAgain", "Menu" })
            Button(name, won, uiButtons, "Buttons");

        foreach (var name in new[] { "PlayAgain", "Menu" })
            Button(name, police.UiElemtnts.GameOverWindow, uiButtons, "Buttons");
    }
}
