/*
 * Builds each scene in code for the stub SceneManager: Register records every scene's name, build
 * index and build method, and a scene load later unloads the old objects and calls the matching
 * method. The Make helpers create objects straight into the engine's live list, so the next
 * Engine.RunFrame sends Awake, Start and Update to the active ones. Objects made inactive, with
 * everything under them, get no messages and are not found until they are activated.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built in code: the objects that the scripts use, with their public fields set
/// as the scene files would set them in the inspector.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Build indices follow the scripts' routing: ObjectSelection at 6, GamePlay right after it.
    /// </summary>
    public static void Register()
    {
        // Every scene that SceneManagerLocal loads is registered here; any other name only logs
        // that it is not in the build and keeps the current scene. Adding a name again replaces
        // its entry.
        SceneManager.AddScene("MainMenu", 0, MainMenuScene);
        SceneManager.AddScene("Store", 1, StoreScene);
        // Loading an empty builder leaves only the objects kept with DontDestroyOnLoad, such as
        // the menu music.
        SceneManager.AddScene("LevelSelection", 5, () => { });
        SceneManager.AddScene("ObjectSelection", 6, ObjectSelectionScene);
        SceneManager.AddScene("GamePlay", 7, GamePlayScene);
        SceneManager.AddScene("GameOver", 8, () => { });
    }

    /// <summary>
    /// Makes a named object with its Transform in the live list; with no parent it is a root, and
    /// an inactive one hides all its children from finds and from the player loop.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent == null ? null : parent.transform);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Returns the new component of type T, not its object; the object itself is set active, though
    /// an inactive parent still hides it.
    /// </summary>
    static T Make<T>(string name, GameObject parent = null) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// The overlay starts clear, so each screen's fade-out can run.
    /// </summary>
    static Image Fade()
    {
        Image fade = Make<Image>("ScreenFade");
        // Black at alpha 0, as a new Image is opaque white.
        fade.color = new Color(0, 0, 0, 0);
        return fade;
    }

    /// <summary>
    /// The six rifles, one child each, hidden until the script shows the selected one.
    /// </summary>
    static GameObject Rifles(string name)
    {
        GameObject rifles = Make(name);
        for (int i = 0; i < 6; i++)
        {
            Make("Rifle " + i, rifles, false);
        }
        return rifles;
    }

    static GameObject Loading(out Image bar)
    {
        GameObject screen = Make("LoadingScreen", null, false);
        bar = Make<Image>("LoadingBar", screen);
        // A new Image is full, so the bar is emptied; it stays hidden through its inactive parent
        // until the loading screen is shown.
        bar.fillAmount = 0;
        return screen;
    }

    static void MainMenuScene()
    {
        // The menu music is made once and kept across scenes; the menu plays it on each visit.
        GameObject music = GameObject.Find("MenuSound");
        // On a later visit Find returns the kept object, because the unload skipped it, so only
        // Play runs again.
        if (music == null)
        {
            music = Make<AudioSource>("MenuSound").gameObject;
            Object.DontDestroyOnLoad(music);
        }
        music.GetComponent<AudioSource>().Play();

        OtherGames button = Make<OtherGames>("OtherGamesButton");
        button.buttonClick = Make<AudioSource>("ButtonClick");
        Make<Image>("Icon", button.gameObject);
        button.otherGamesData = new[]
        {
            new GamesData { name = "Harbour Defence", link = "com.example.harbourdefence", icon = new Sprite() },
            new GamesData { name = "Desert Convoy", link = "com.example.desertconvoy", icon = new Sprite() },
            new GamesData { name = "Night Patrol", link = "com.example.nightpatrol", icon = new Sprite() },
        };
    }

    static void ObjectSelectionScene()
    {
        ObjectSelection s = Make<ObjectSelection>("ObjectSelection");
        s.buttonClick = Make<AudioSource>("ButtonClick");
        s.prevButton = Make("PrevButton");
        s.nextButton = Make("NextButton");
        s.Guns = Rifles("Guns");
        s.confirmationScreen = Make("ConfirmationScreen", null, false);
        s.insufficientCash = Make("InsufficientCash", null, false);
        s.insufficientCoinsStatement = Make<Text>("Statement", s.insufficientCash);
        s.selectButton = Make("SelectButton");
        s.buyButton = Make("BuyButton");
        s.lockImage = Make("Lock");
        s.priceDetail = Make("PriceDetail");
        s.gunPrice = Make<Text>("Price", s.priceDetail);
        s.currentCash = Make<Text>("CurrentCash");
        s.sniperName = Make<Text>("SniperName");
        // Stat bars in the order PropertiesDisplay reads them: a label, then the fill.
        s.properties = Make("Properties");
        // Stability, FireRate and Zoom become children 0, 1 and 2 of Properties, each with Label
        // at child 0 and Fill at child 1.
        foreach (string stat in new[] { "Stability", "FireRate", "Zoom" })
        {
            GameObject bar = Make(stat, s.properties);
            Make<Text>("Label", bar).text = stat;
            Make<Image>("Fill", bar);
        }
        s.screenFade = Fade();
        s.loadingScreen = Loading(out s.loadingBar);
        Make<SceneManagerLocal>("SceneManagerLocal");
    }

    static void GamePlayScene()
    {
        GamePlay g = Make<GamePlay>("GamePlay");
        g.buttonClick = Make<AudioSource>("ButtonClick");
        g.bgSound = Make<AudioSource>("BgSound");
        g.activeGun = Rifles("ActiveGun");
        // The player appears when the mission starts, at its level's position.
        g.player = Make("Player", null, false);
        // The player and its Sniper child are inactive, so FPSPlayer and WeaponBehavior get no
        // Awake or Start until the player is shown.
        g.playerScript = g.player.AddComponent<FPSPlayer>();
        g.playerScript.hitPoints = 200;
        g.sniperScript = Make<WeaponBehavior>("Sniper", g.player);

        g.positionManager = Make("PositionManager");
        g.levelManager = Make("LevelManager");
        // Levels 1 to 35: Position n and Level n are child n-1 of their managers, and Position 3,
        // for example, sits at (300, 20, 0).
        for (int n = 1; n <= 35; n++)
        {
            // A spawn point only gives its transform, so it stays hidden.
            Make("Position " + n, g.positionManager, false).transform.position = new Vector3(n * 100, 20, 0);
            // Only the Civilians group has isCivilian set. Over 35 levels this makes 70 enemies
            // with CharacterDamage and AI and 70 CivilianAI objects, none updated until its level
            // is activated.
            GameObject level = Make("Level " + n, g.levelManager, false);
            GameObject enemies = Make<ShootChecker>("Enemies", level).gameObject;
            ShootChecker civilians = Make<ShootChecker>("Civilians", level);
            civilians.isCivilian = true;
            for (int i = 1; i <= 2; i++)
            {
                Make<CharacterDamage>("Enemy " + i, enemies).gameObject.AddComponent<AI>();
                Make<CivilianAI>("Civilian " + i, civilians.gameObject);
            }
        }

        g.control = Make("Control");
        g.killsText = Make<Text>("Kills", g.control);
        g.headshotText = Make<Text>("Headshots", g.control);
        g.lifeImage = Make<Image>("Health", g.control);
        g.remaningBullets = Make<Text>("Bullets", g.control);
        g.unlimitedBulletsButton = Make("UnlimitedBulletsButton", g.control, false);
        g.sensitivitySlider = Make<Slider>("Sensitivity", g.control);
        g.currentCash = Make<Text>("CurrentCash", g.control);
        g.testingText = Make<Text>("TestingText");
        Timer timer = Make<Timer>("Timer");
        timer.timeText = Make<Text>("TimeText", timer.gameObject);
        timer.timeText.gameObject.AddComponent<Animator>();

        g.missionScreen = Make("MissionScreen", null, false);
        g.missionNo = Make<Text>("MissionNo", g.missionScreen);
        g.missionDetail = Make<Text>("MissionDetail", g.missionScreen);
        g.pauseScreen = Make("PauseScreen", null, false);
        g.screenFade = Fade();
        g.loadingScreen = Loading(out g.loadingBar);
        Make<SceneManagerLocal>("SceneManagerLocal");
    }

    static void StoreScene()
    {
        Store s = Make<Store>("Store");
        s.buttonClick = Make<AudioSource>("ButtonClick");
        s.currentCash = Make<Text>("CurrentCash");
        // The message sits under Panel, so it stays inactive while PurchasedScreen is hidden.
        s.PurchasedScreen = Make("PurchasedScreen", null, false);
        Make<Text>("Message", Make("Panel", s.PurchasedScreen));
        s.screenFade = Fade();
        s.loadingScreen = Loading(out s.loadingBar);
    }
}
