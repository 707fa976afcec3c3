// The host's scene builders: each scene's objects made in code, named after the fields that the
// scripts fill with them. Art and sound are blank placeholders.
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The builders only create and wire objects; what each scene then does comes from the scripts they
/// attach. Child names repeat under different parents in a run (gemFxGO, lightfx and fire exist
/// under the ship and in the capsule prefab), so Host.Find returns whichever of them the object
/// search lists first.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Lasting runs before every scene's own builder, so the managers exist whatever the name. A
    /// name outside the switch builds only those managers. "Tutorial" builds a tutorial-mode run
    /// first, because Tutorial reads the ship's hudManager and trackManager, which Run fills.
    /// </summary>
    public static void Build(string name)
    {
        Lasting();
        switch (name)
        {
            case "Splash": Splash(); break;
            case "Menu": Menu(); break;
            case "Story": Story(); break;
            case "About": About(); break;
            case "FutureUpdates": FutureUpdates(); break;
            case "OfferTutorial": OfferTutorial(); break;
            case "Ingame": Run(false); break;
            case "Tutorial": Tutorial(Run(true)); break;
        }
    }

    /// <summary>
    /// Setting the parent keeps the world position, so localPosition is reset afterwards to put the
    /// child exactly at its parent's origin.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;
        }
        return go;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// A bare Renderer stands in for a sprite; the transform is returned because most script fields
    /// take Transforms.
    /// </summary>
    static Transform Sprite(string name, Transform parent = null)
    {
        return Add<Renderer>(name, parent).transform;
    }

    /// <summary>
    /// The BoxCollider is needed because Button reacts only to a click released on its collider.
    /// </summary>
    static T Btn<T>(string name, Transform parent = null) where T : Button
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<BoxCollider>();
        return go.AddComponent<T>();
    }

    static Button Btn(string name, Transform parent = null)
    {
        return Btn<Button>(name, parent);
    }

    static TextMesh Text(string name, string text, Transform parent = null)
    {
        TextMesh t = Add<TextMesh>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>
    /// Every placeholder texture is 1×1, so only its name tells one apart from another, for example
    /// a MusicButton's on and off textures.
    /// </summary>
    static Texture2D Tex(string name)
    {
        return new Texture2D(1, 1) { name = name };
    }

    /// <summary>
    /// Files are read from a Resources folder beside the running program. File.ReadAllText throws
    /// when the file is missing, so the Story scene and both runs then fail to build.
    /// </summary>
    static TextAsset Resource(string file)
    {
        return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", file)));
    }

    /// <summary>
    /// Detail is light scaled by 0.8, alpha included: light (0.8, 0.85, 0.9, 1) gives detail (0.64,
    /// 0.68, 0.72, 0.8). Fog always equals the sky, and noise is fixed at 0.1.
    /// </summary>
    static ColorData Palette(Color sky, Color dark, Color light, float contrast)
    {
        return new ColorData { sky = sky, buildingsDark = dark, buildingsLight = light, buildingsDetail = light * 0.8f,
            buildingsFog = sky, buildingsContrast = contrast, buildingsNoise = 0.1f };
    }

    /// <summary>The managers every scene holds; copies made after the first remove themselves.</summary>
    static void Lasting()
    {
        Add<GameManager>("GameManager");

        GameObject music = Obj("MusicManager");
        // The AudioSource is added before MusicManagerSimple so that menu.audio finds a source
        // whose clip can be set on the next line.
        MusicManagerSimple menu = Obj("menuMusic", music.transform).AddComponent<AudioSource>().gameObject.AddComponent<MusicManagerSimple>();
        menu.audio.clip = new AudioClip("menu");
        // The main music gets separate day and night clips in place of a single clip, and is
        // flagged with isMainMusic.
        MusicManagerSimple main = Obj("mainMusic", music.transform).AddComponent<AudioSource>().gameObject.AddComponent<MusicManagerSimple>();
        main.isMainMusic = true;
        main.mainMusicDay = new AudioClip("day");
        main.mainMusicNight = new AudioClip("night");
        // MusicManager sits on the parent and points at both children. HudManager and its buttons
        // reach the music through MusicManager.instance.menuMusic and mainMusic.
        MusicManager manager = music.AddComponent<MusicManager>();
        manager.menuMusic = menu;
        manager.mainMusic = main;

        // CityMapManager and Host.Show read this object through DayTimeColorManager.instance.
        DayTimeColorManager day = Add<DayTimeColorManager>("DayTimeColorManager");
        day.colorDay = Palette(new Color(0.45f, 0.7f, 0.95f), new Color(0.3f, 0.35f, 0.45f), new Color(0.8f, 0.85f, 0.9f), 1f);
        day.colorSunset = Palette(new Color(0.95f, 0.45f, 0.2f), new Color(0.35f, 0.2f, 0.25f), new Color(0.95f, 0.7f, 0.5f), 1.2f);
        day.colorNight = Palette(new Color(0.03f, 0.04f, 0.12f), new Color(0.05f, 0.05f, 0.1f), new Color(0.9f, 0.8f, 0.4f), 1.5f);
        day.colorSunsrise = Palette(new Color(0.95f, 0.6f, 0.65f), new Color(0.3f, 0.25f, 0.35f), new Color(0.95f, 0.8f, 0.75f), 1.1f);
        // colorNow gets its own empty ColorData and does not share an object with any of the four
        // palettes.
        day.colorNow = new ColorData();
    }

    static void Splash()
    {
        SplashMenuManager splash = Add<SplashMenuManager>("splashMenuManager");
        splash.skyBg = Sprite("skyBg");
        splash.logo = Sprite("logo");
    }

    static void Menu()
    {
        // The menu camera and the two menu managers each live on their own object.
        Add<Camera>("menuCamera").gameObject.AddComponent<MenuCamera>();
        PlayMenuManager play = Add<PlayMenuManager>("playMenuManager");
        play.playButton = Btn("playButton");
        play.aboutButton = Btn("aboutButton");
        MenuManager menu = Add<MenuManager>("menuManager");
        menu.bgMenuTop1 = Sprite("bgMenuTop1");
        menu.bgMenuTop2 = Sprite("bgMenuTop2");
        menu.bgMenuTop3 = Sprite("bgMenuTop3");
        menu.bgMenuTop4 = Sprite("bgMenuTop4");
        menu.bgMenuBottom1 = Sprite("bgMenuBottom1");
        menu.bgMenuBottom2 = Sprite("bgMenuBottom2");
        menu.bgMenuBottom3 = Sprite("bgMenuBottom3");
        menu.bgMenuBottom4 = Sprite("bgMenuBottom4");
        menu.bgRing = Sprite("bgRing");
        menu.bgNoise = Sprite("bgNoise");
    }

    static void Story()
    {
        StoryMenuManager story = Add<StoryMenuManager>("storyMenuManager");
        story.playButton = Btn("playButton");
        story.aboutButton = Btn("aboutButton");
        story.highscoresButton = Btn("highscoresButton");
        story.achievementsButton = Btn("achievementsButton");
        story.moregamesButton = Btn("moregamesButton");
        story.toturialButton = Btn("toturialButton");
        story.feedbackButton = Btn("feedbackButton");
        story.quitHiddenButton = Btn("quitHiddenButton");
        story.skyBg = Sprite("skyBg");
        // The story text sits two levels deep: textContainer0 holds textContainer, which holds the
        // TextMesh. The mesh starts empty, and the TextsLoader supplies texts.txt.
        story.textContainer0 = Obj("textContainer0").transform;
        story.textContainer = Obj("textContainer", story.textContainer0).transform;
        story.textMesh = Text("textMesh", "", story.textContainer);
        story.textsLoader = Add<TextsLoader>("textsLoader");
        story.textsLoader.texts = Resource("texts.txt");

        PilotMenuBody pilot = Add<PilotMenuBody>("pilot");
        pilot.hairMesh = Sprite("hairMesh", pilot.transform);
        pilot.beardMesh = Sprite("beardMesh", pilot.transform);
        // Two textures each for hair and beard; the field names stand as the scripts declare them.
        pilot.hairs = new Texture2D[] { Tex("hairShort"), Tex("hairLong") };
        pilot.bears = new Texture2D[] { Tex("beardShort"), Tex("beardLong") };

        // This loop makes musicButton and sfxButton. musicOrSfx is true only for music, and each
        // button's icon child switches between the On and Off textures.
        foreach (string kind in new string[] { "music", "sfx" })
        {
            MusicButton button = Btn<MusicButton>(kind + "Button");
            button.musicOrSfx = kind == "music";
            button.switchedSprite = Sprite(kind + "Icon", button.transform);
            button.switchedTexture = Tex(kind + "Off");
            button.normalTexture = Tex(kind + "On");
        }
    }

    static void About()
    {
        AboutMenuManager about = Add<AboutMenuManager>("aboutMenuManager");
        about.closeButton = Btn("closeButton");
        about.rateButton = Btn("rateButton");
        about.moreGamesButton = Btn("moreGamesButton");
        about.skyBg = Sprite("skyBg");
    }

    static void FutureUpdates()
    {
        FeedbackMenu feedback = Add<FeedbackMenu>("feedbackMenu");
        feedback.tellUs = Btn("tellUs");
        feedback.rate = Btn("rate");
        feedback.moreGames = Btn("moreGames");
        feedback.back = Btn("back");
        Add<MenuManager2>("menuManager2").skyBg = Sprite("skyBg");
    }

    static void OfferTutorial()
    {
        OfferTutorialMenu offer = Add<OfferTutorialMenu>("offerTutorialMenu");
        offer.noThanks = Btn("noThanks");
        offer.yesTutorial = Btn("yesTutorial");
    }

    /// <summary>The run; in the tutorial its scripts run in tutorial mode, without city or screenshots.</summary>
    static MainCubeController Run(bool tutorial)
    {
        // The spline comes first because the ship's start position below is derived from its
        // nodeDistance.
        SplineManager spline = Add<SplineManager>("spline");
        Camera camera = Add<Camera>("mainCamera");
        CameraFollower follower = camera.gameObject.AddComponent<CameraFollower>();
        // Screenshots are only possible outside the tutorial, since ScreenshotCamera.instance is
        // set only when this component wakes.
        if (!tutorial) camera.gameObject.AddComponent<ScreenshotCamera>();

        GameObject cube = Obj("mainCube");
        cube.AddComponent<AudioSource>().clip = new AudioClip("engine");
        MainCubeController ship = cube.AddComponent<MainCubeController>();
        // A run starts one unit before the first capsules, as a resumed run does, on the track's
        // straight start.
        ship.tposition = 1f;
        // z is tposition times nodeDistance, so with tposition 1 the cube stands one node distance
        // along the z axis, with x and y at 0.
        cube.transform.position = new Vector3(0f, 0f, ship.tposition * spline.nodeDistance);
        ship.isTutorial = tutorial;
        ship.spline = spline;
        ship.ship = Obj("ship", cube.transform).transform;
        BoxCollider box = ship.ship.gameObject.AddComponent<BoxCollider>();
        // The box is 2 wide, 0.5 high and 1.6 deep, and centred 0.35 forward. It therefore spans x
        // from −1 to 1 and z from −0.45 to 1.15 around the ship.
        box.size = new Vector3(2f, 0.5f, 1.6f);
        box.center = new Vector3(0f, 0f, 0.35f);
        ship.fireFx = new Transform[] { Fire(ship.ship) };
        ship.mainShipRender = Sprite("mainShipRender", ship.ship);
        ship.shieldShipRender = Sprite("shieldShipRender", ship.ship);
        ship.gemFxGO = Sprite("gemFxGO", ship.ship).gameObject;
        ship.lightfx = Light(ship.ship);
        ship.gemSound = new AudioClip[] { new AudioClip("gem") };
        ship.loseFx = new AudioClip("lose");
        ship.unstickFx = new AudioClip("unstick");
        // CameraFollower.LateUpdate reads mainCube every frame, so the camera cannot follow
        // anything until this is set.
        follower.mainCube = cube.transform;

        Sprite("oldEffect").gameObject.AddComponent<OldEffect>();
        ParticlesController particles = Add<ParticlesController>("particles");
        particles.toFollow = ship;
        particles.spline = spline;
        PointLightManager light = Add<PointLightManager>("pointLight");
        // The point light starts 4 up and 4 ahead of the origin and is given the cube to work
        // with.
        light.transform.position = new Vector3(0f, 4f, 4f);
        light.mainCube = cube.transform;
        // The city exists only in normal runs. Its manager recolours the buildings' materials and
        // the main camera's background every frame from the time-of-day colours.
        if (!tutorial)
        {
            CityMapManager city = Add<CityMapManager>("city");
            city.buildings = new Renderer[] { Add<Renderer>("building1", city.transform), Add<Renderer>("building2", city.transform) };
        }

        GameObject track = Obj("trackManager");
        // The pattern loader and TrackManager share one object, and the patterns are read from
        // patterns.txt.
        track.AddComponent<PatternLoader>().patternsTxt = Resource("patterns.txt");
        TrackManager tm = track.AddComponent<TrackManager>();
        tm.isTutorial = tutorial;
        tm.spline = spline;
        tm.mainCube = ship;
        tm.mainCamera = camera;
        // Both prefabs are made assets, so only the copies the track manager makes take part in
        // play.
        tm.cubePrefab = Capsule();
        tm.gemsPrefabs = new GameObject[] { Gem() };
        // This back link from ship to track is what Tutorial later uses for its own trackManager.
        ship.trackManager = tm;

        PathMakerController path = Add<PathMakerController>("pathMaker");
        path.spline = spline;
        path.mainCube = ship;
        // Wall vertices are world positions, so the walls stand under a still parent at the origin.
        Transform walls = Obj("walls").transform;
        // Each section rides on the path maker, 4 units to the left or right of it. The wall built
        // from it hangs under the still walls parent.
        path.sideLeft = Wall<SideLeftWall>(walls, Section("leftSection", path.transform, -4f), path, tutorial);
        path.sideRight = Wall<SideRightWall>(walls, Section("rightSection", path.transform, 4f), path, tutorial);

        TrackFloorManager floor = Add<TrackFloorManager>("floor");
        floor.firstSegment = Sprite("floorSegment").gameObject;
        // The first floor segment starts one unit below the ship's height of 0.
        floor.firstSegment.transform.position = new Vector3(0f, -1f, 0f);
        floor.mainCube = ship;
        floor.mainCamera = camera;

        // The HUD is built before returning, so that ship.hudManager is set when Tutorial hangs
        // its messages under it.
        Hud(ship);
        return ship;
    }

    static Transform Fire(Transform parent)
    {
        Transform fire = Sprite("fire", parent);
        fire.gameObject.AddComponent<FireFx>();
        return fire;
    }

    static ShipLightFXController Light(Transform parent)
    {
        // ShipLightFXController drives renderer.material every frame, so it must sit on an object
        // that has a Renderer, as Sprite provides.
        return Sprite("lightfx", parent).gameObject.AddComponent<ShipLightFXController>();
    }

    // Prefabs are assets: only their live copies run.
    static GameObject Capsule()
    {
        GameObject capsule = Obj("capsule");
        capsule.AddComponent<AudioSource>();
        CubeController cc = capsule.AddComponent<CubeController>();
        // Host.Show reads a stuck capsule's lane from cubeMesh's local x, rounded, so the lane
        // lives in this child's position.
        cc.cubeMesh = Obj("cubeMesh", capsule.transform).transform;
        cc.cubeMesh.gameObject.AddComponent<BoxCollider>();
        cc.colorMesh = Sprite("colorMesh", cc.cubeMesh);
        cc.lightfx = Light(cc.cubeMesh);
        cc.fireFx = new Transform[] { Fire(cc.cubeMesh) };
        cc.gemFxGO = Sprite("gemFxGO", cc.cubeMesh).gameObject;
        cc.dopplerFx = new AudioClip("doppler");
        cc.unstickFx = new AudioClip("unstick");
        // The capsule is turned into an asset only after all its children and fields are set, so
        // every copy carries the full setup.
        Player.MakeAsset(capsule);
        return capsule;
    }

    static GameObject Gem()
    {
        GameObject gem = Obj("gem");
        GemController gc = gem.AddComponent<GemController>();
        gc.gemMesh = Sprite("gemMesh", gem.transform);
        // The collider sits on the gem mesh, not on the gem's root.
        gc.gemMesh.gameObject.AddComponent<BoxCollider>();
        gc.effectMesh = Sprite("effectMesh", gem.transform);
        Player.MakeAsset(gem);
        return gem;
    }

    // A wall's cross-section: points that ride along with the path maker.
    static Transform Section(string name, Transform parent, float x)
    {
        Transform section = Obj(name, parent).transform;
        section.localPosition = new Vector3(x, 0f, 0f);
        // The three points sit at local y −0.5, 0.5 and 1.5, for i = 0, 1 and 2.
        for (int i = 0; i < 3; i++) Obj("point" + i, section).transform.localPosition = new Vector3(0f, i - 0.5f, 0f);
        return section;
    }

    static RailShaper Wall<T>(Transform parent, Transform section, PathMakerController path, bool tutorial) where T : Component
    {
        // Only SideLeftWall gives the name sideLeft; any other T is named sideRight.
        GameObject wall = Obj(typeof(T) == typeof(SideLeftWall) ? "sideLeft" : "sideRight", parent);
        wall.AddComponent<MeshFilter>();
        wall.AddComponent<Renderer>();
        wall.AddComponent<T>();
        // The RailShaper shares the wall's object with its MeshFilter, Renderer and side marker T.
        // It takes its shape from the section and follows the path maker.
        RailShaper rail = wall.AddComponent<RailShaper>();
        rail.makerController = path;
        rail.sectionRoot = section;
        rail.isTutorial = tutorial;
        return rail;
    }

    // The HUD stands far below the track, so its buttons never touch the ship.
    static void Hud(MainCubeController ship)
    {
        Transform hud = Obj("hud").transform;
        // The HUD's texts, buttons and panels all sit under this root, so they share its depth of
        // −1000.
        hud.position = new Vector3(0f, -1000f, 0f);
        HudManager hm = hud.gameObject.AddComponent<HudManager>();
        hm.mainCube = ship;
        ship.hudManager = hm;
        hm.gemsTxt = Text("gemsTxt", "0", hud);
        hm.multiplierTxt = Text("multiplierTxt", "x1", hud);
        // HudManager.MultiplierIncreased fetches this Flasher to shake the text, so the multiplier
        // text must carry one.
        hm.multiplierTxt.gameObject.AddComponent<Flasher>().shakeColor = new Color(1f, 0.8f, 0f);
        HudGauge gauge = Add<HudGauge>("metersGauge", hud);
        gauge.background = Sprite("metersBackground", gauge.transform);
        // The gauge and HudManager hold the same TextMesh, so the metres shown are whatever
        // HudManager writes each frame.
        hm.metersTxt = gauge.numbersTxt = Text("metersTxt", "0", gauge.transform);
        hm.totalGemsTxt = Text("totalGemsTxt", "0", hud);
        Add<HUDFPS>("fps", hud).hwspeed = Add<GUIText>("hwspeed", hud);

        // HudManager.Start deactivates the lose panel and Lose activates it again. Retry and Menu
        // are therefore only reachable after a loss.
        hm.losePanel = Obj("losePanel", hud);
        hm.bestTxt = Text("bestTxt", "0", hm.losePanel.transform);
        hm.retryButton = Btn("retryButton", hm.losePanel.transform);
        hm.menuButton = Btn("menuButton", hm.losePanel.transform);
        // On a loss HudManager unhides each of these three panels and calls WillShow on it. Until
        // then Host counts a hidden panel and all its children as off the screen.
        hm.upgradeHuds = new UpgradeHud[] { Upgrade("gem", hm), Upgrade("shield", hm), Upgrade("multiplier", hm) };
    }

    static UpgradeHud Upgrade(string kind, HudManager hm)
    {
        // Prefixing each child with the kind keeps the names unique across the three panels, so
        // each can be found or clicked by name.
        Transform panel = Obj(kind + "Upgrade", hm.transform).transform;
        panel.gameObject.AddComponent<BoxCollider>();
        UpgradeHud u = panel.gameObject.AddComponent<UpgradeHud>();
        u.hudManager = hm;
        // Exactly one of the three flags is true for gem, shield or multiplier.
        u.gemUpgrades = kind == "gem";
        u.shieldUpgrades = kind == "shield";
        u.multiplierUpgrades = kind == "multiplier";
        u.titleTxt = Text(kind + "Title", "", panel);
        u.descriptionTxt = Text(kind + "Description", "", panel);
        u.priceTxt = Text(kind + "Price", "", panel);
        u.notEnoughGemsTxt = Text(kind + "NotEnoughGems", "NOT ENOUGH GEMS", panel);
        // The not-enough-gems note, the confirm button and the bought marker all start inactive,
        // leaving the title, description, price and Get It button.
        u.notEnoughGemsTxt.gameObject.SetActive(false);
        u.getItButton = Btn(kind + "GetIt", panel);
        u.confirmButton = Btn(kind + "Confirm", panel);
        u.confirmButton.gameObject.SetActive(false);
        u.boughtIndicator = Sprite(kind + "Bought", panel).gameObject;
        u.boughtIndicator.SetActive(false);
        u.gemMesh = Sprite(kind + "GemMesh", panel);
        u.backgroundBox = Sprite(kind + "Background", panel);
        return u;
    }

    /// <summary>
    /// There is one lesson per tutorial step, in step order, and the index is the step number.
    /// </summary>
    static readonly string[] Lessons =
    {
        "Touch the left half of the screen to move left, then the right half to move right.",
        "Brush a capsule with your side: it sticks to the ship.",
        "Hit your stuck capsule with a capsule of its colour to break it off.",
        "Every capsule you break off raises your multiplier, and gems count times it.",
        "A capsule in your own lane crashes the ship, unless a shield takes the blow.",
        "Push your stuck capsule against a wall of its colour to knock it off.",
        "Walls change colour as you go: wait for the one you need.",
        "Collect the gems: fly through them, or let a stuck capsule pick them up."
    };

    static void Tutorial(MainCubeController ship)
    {
        TutorialMessage[] messages = new TutorialMessage[Lessons.Length];
        for (int i = 0; i < messages.Length; i++)
        {
            // The messages hang under the HUD, so they share its depth far below the track.
            TextMesh text = Text("message" + i, Lessons[i], ship.hudManager.transform);
            messages[i] = text.gameObject.AddComponent<TutorialMessage>();
            messages[i].textmesh = text;
            messages[i].maincube = ship;
            // Steps 3, 4 and 6 only ask the player to read on.
            if (i == 3 || i == 4 || i == 6) messages[i].continueButton = Btn("continue" + i, text.transform);
            // The messages wait inactive until the manager starts them.
            text.gameObject.SetActive(false);
        }
        TutorialManager tutorial = Add<TutorialManager>("tutorialManager");
        // Host.OnScreen shows only the message at TutorialManager.currentLevel, clamped to the
        // last index, so a step past 7 keeps showing message 7.
        tutorial.stepsMessages = messages;
        tutorial.mainCube = ship;
        tutorial.trackManager = ship.trackManager;
        // The quit button also sits under the HUD and stays active from the start, unlike the
        // messages.
        tutorial.quitTutorial = Btn("quitTutorial", ship.hudManager.transform);
    }
}
