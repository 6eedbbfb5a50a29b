// The game's two scenes, built in code as the inspector would have set them: scene 0 the menu,
// level list and vehicle shop, scene 1 the race. Register hands them to the engine's scene loading.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    // What the loaded scene holds, for pressing its buttons and reading its screen.
    public static StartGameMenu Menu;
    /// <summary>
    /// BuildMenu sets Menu, Levels, Shop and the shop buttons, and BuildRace sets the rest. Each
    /// build overwrites its own group, while the other group keeps pointing at objects that Load
    /// has killed.
    /// </summary>
    public static RatingManager Levels;
    public static VehicleSelection Shop;
    public static Button Next, Previous, Select, Buy;
    public static GameManager Game;
    public static NexlLevelScript[] Finish;
    public static WaterEffectScript Water;
    public static mudEffectScript Mud;

    /// <summary>
    /// Engine.Load and the asynchronous loads look builders up by build index, so scene 0 is the
    /// menu and scene 1 the race.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes[0] = BuildMenu;
        Engine.Scenes[1] = BuildRace;
    }

    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        // A new GameObject adds itself to the engine's object list, which is how Load finds it to
        // wake it and later to kill it.
        var g = new GameObject(name);
        g.transform.SetParent(parent);
        // During a build the engine's loading flag is set, so activation wakes nothing here; Load
        // wakes all active objects once the builder returns.
        g.SetActive(active);
        return g;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new() =>
        Obj(name, parent, active).AddComponent<T>();

    // The inspector also sets the scripts' private [SerializeField] fields.
    static T Set<T>(object script, string field, T value)
    {
        // Only non-public instance fields are searched, so a name that is missing or public makes
        // GetField return null and SetValue throw. The value is returned so that a caller can keep
        // it.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
        return value;
    }

    // One car prefab for both scenes; GameManager finds the engine audio as child 2's child 1 and
    // the water effect as child 5.
    static GameObject Car(int index, bool active)
    {
        var car = Obj("Car " + index, null, active);
        // FindGameObjectWithTag gives the first active object with the tag, so in the race, where
        // every car is built inactive, no car is found until one is activated.
        car.tag = "Player";
        var parts = new[] { "Body", "Wheels", "Audio", "Lights", "Exhaust", "WaterEffect" }.Select(n => Obj(n, car.transform).transform).ToArray();
        // Horn is added first so that EngineAudio becomes child 1 of Audio, where the manager
        // looks for it.
        Obj("Horn", parts[2]);
        Add<AudioSource>("EngineAudio", parts[2]);
        parts[5].gameObject.SetActive(false);
        // Each car gets four wheels, each a WheelCollider on its own child of Wheels, starting at
        // a suspension distance of 0.3.
        car.AddComponent<EVP.VehicleController>().wheels = Enumerable.Range(0, 4)
            .Select(w => new EVP.Wheel { wheelCollider = Add<WheelCollider>("Wheel " + w, parts[1]) }).ToArray();
        car.AddComponent<Rigidbody>();
        // This plain Collider on the car itself is the one GetComponent<Collider> returns, since
        // the wheel colliders sit on children.
        car.AddComponent<Collider>();
        return car;
    }

    static void BuildMenu()
    {
        var canvas = Obj("Canvas").transform;
        Menu = Add<StartGameMenu>("StartGameMenu");
        Menu.MainScreen = Obj("MainScreen", canvas);
        Menu.play = Obj("play", canvas);
        Menu.Level = Obj("Level", canvas, false);
        Menu.Back = Obj("Back", canvas, false);
        Menu.Bonus = Obj("Bonus", canvas);
        Menu.Shar = Obj("Shar", canvas);
        Menu.Select_Car = Obj("Select_Car", canvas);
        Menu.loading = Obj("loading", canvas, false);
        Menu.LoadingImage = Add<Image>("LoadingImage", Menu.loading.transform);
        Menu.LoadingImage.fillAmount = 0;
        Menu.ScoreText = Add<Text>("ScoreText", canvas);
        Menu.NativPopup = Add<NativePopUpsTab>("NativPopup");

        Levels = canvas.gameObject.AddComponent<RatingManager>();
        Levels.startgamescript = Menu;
        Levels.levelListNew = new RatingManager.Level[28];
        Levels.Level_Button = new GameObject[28];
        Levels.Unlock_Image = new Image[28];
        // There are twenty-eight levels, and index i is named Level i+1. The list data marks each
        // one locked and not interactable, while the Button components start interactable until a
        // script changes them.
        for (int i = 0; i < 28; i++)
        {
            var button = Add<Button>("Level " + (i + 1), Menu.Level.transform);
            button.gameObject.AddComponent<ButtonManager>().levelText = Add<Text>("Text", button.transform);
            Levels.Unlock_Image[i] = Add<Image>("Lock", button.transform);
            Levels.Level_Button[i] = button.gameObject;
            Levels.levelListNew[i] = new RatingManager.Level { levelText = "" + (i + 1), isUnlocked = 0, isInteractable = false };
        }

        // The shop camera starts inactive, so Load does not wake the shop's scripts and they wait
        // until the object is activated.
        var camera = Obj("ShopCamera", null, false);
        camera.transform.position = new Vector3(0, 2, -6);
        Shop = camera.AddComponent<VehicleSelection>();
        Set(Shop, "target", Obj("Podium").transform);
        Set(Shop, "cameraRotationSpeed", 20);
        Next = Set(Shop, "nextButton", Add<Button>("next", camera.transform));
        Previous = Set(Shop, "previousButton", Add<Button>("previous", camera.transform));
        Select = Set(Shop, "selectButton", Add<Button>("select", camera.transform));
        Buy = Set(Shop, "buyButton", Add<Button>("buy", camera.transform));
        Shop.toastMPoint = Obj("Toasts", camera.transform).transform;
        Set(Shop, "toastVSuccess", Add<Text>("toastVSuccess").gameObject);
        Shop.toastVFail = Add<Text>("toastVFail").gameObject;
        // Prices line up with the vehicles by index: vehicle 1 costs 1000 and vehicle 2 costs
        // 3000.
        Shop.vehiclePrice = new float[] { 0, 1000, 3000 };
        // In the menu scene all three cars are active, at the origin.
        Shop.vehicles = Enumerable.Range(0, 3).Select(i => Car(i, true)).ToArray();
        Shop.TouchPad = Enumerable.Range(0, 3).Select(i => Add<Image>("TouchPad " + i, camera.transform, false).gameObject).ToArray();
        Shop.VehiclePrice = Add<Text>("VehiclePrice", camera.transform);
        Shop.Score = Menu.ScoreText; // the menu's coin display, which StartGameMenu fills
        Shop.Gamemenu = Menu;
        Shop.Customize_Button = Obj("Customize", camera.transform);
        Shop.FrontWheelSuspension = Add<Slider>("Front", camera.transform);
        Shop.RearWheelSuspension = Add<Slider>("Rear", camera.transform);
    }

    static void BuildRace()
    {
        var manager = Obj("GameManager");
        manager.tag = "GameManager";
        Game = manager.AddComponent<GameManager>();
        Game.timer = manager.AddComponent<timer>();
        Game.Ui = Obj("Ui");
        Game.timer.TimerText = Add<Text>("TimerText", Game.Ui.transform);
        Game.Pausebutton = Obj("Pausebutton", Game.Ui.transform);
        Game.Level = new GameObject[28];
        Game.playerpos = new GameObject[28];
        Finish = new NexlLevelScript[28];
        // Level i is built inactive with a Finish child. Its start point sits 100 units further
        // along x and is turned 10 degrees more about y, so level 3 starts at (200, 1, 0) facing
        // 20 degrees.
        for (int i = 0; i < 28; i++)
        {
            Game.Level[i] = Obj("Level " + (i + 1), null, false);
            Finish[i] = Add<NexlLevelScript>("Finish", Game.Level[i].transform);
            Game.playerpos[i] = Obj("Start " + (i + 1));
            Game.playerpos[i].transform.position = new Vector3(100 * i, 1, 0);
            Game.playerpos[i].transform.rotation = Quaternion.Euler(0, 10 * i, 0);
        }
        Game.Cars = Enumerable.Range(0, 3).Select(i => Car(i, false).transform).ToArray();
        Game.Maincamera = Add<EVP.VehicleCameraController>("Main Camera").transform;
        // The three menus are built inactive, each with an Animator whose bools the screen check
        // reads.
        GameObject Animated(string name) => Add<Animator>(name, null, false).gameObject;
        Game.GameOverMenu = Animated("GameOverMenu");
        Game.Pausemenu = Animated("Pausemenu");
        Game.CompeleteLevelMenu = Animated("CompeleteLevelMenu");
        Game.TimeText = Add<Text>("TimeText", Game.CompeleteLevelMenu.transform);
        Game.ScoreText = Add<Text>("ScoreText", Game.CompeleteLevelMenu.transform);
        Game.Anim_Enter_Sound = Add<AudioSource>("Anim_Enter_Sound");
        Game.Anim_Exit_Sound = Add<AudioSource>("Anim_Exit_Sound");
        Game.BG_Sound = Add<AudioSource>("BG_Sound");
        Game.Coin_Sound = Add<AudioSource>("Coin_Sound");
        Game.Firework_Sound = Add<AudioSource>("Firework_Sound");
        Game.plain = Obj("plain", null, false);
        Game.Terrain = Obj("Terrain", null, false);
        Game.NightSkybox = new Material { name = "NightSkybox" };
        Game.DaySkyBox = new Material { name = "DaySkyBox" };
        Game.Effect = Obj("Effect", null, false);
        Game.SharScript = Add<SocialSharingTab>("SharScript");
        Game.IOSSharScript = Add<IOSSocialUseExample>("IOSSharScript");

        Water = Add<WaterEffectScript>("Water");
        Water.Terrain = Game.Terrain.AddComponent<TerrainCollider>();
        // The terrain's collider starts with the same material object held as sand_physic, so the
        // screen prints sand until a script swaps it.
        Water.Terrain.material = Water.sand_physic = new PhysicMaterial { name = "sand" };
        Water.Gamemanger = Game;
        Mud = Add<mudEffectScript>("Mud");
        // DirtEffect has no _TintColor set, so it reads as all zero until a script sets one.
        Mud.DirtEffect = new Material { name = "Dirt" };
    }
}
