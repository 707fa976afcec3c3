// The host's scene builders: each scene's objects made in code, named after the fields that the
// scripts fill with them. Art and sound are blank placeholders.
using System;
using System.IO;
using UnityEngine;

public static class Scenes
{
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
        }
    }

    static GameObject Obj(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        return go;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    static Transform Sprite(string name, Transform parent = null)
    {
        return Add<Renderer>(name, parent).transform;
    }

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

    static Texture2D Tex(string name)
    {
        return new Texture2D(1, 1) { name = name };
    }

    static TextAsset Resource(string file)
    {
        return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", file)));
    }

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
        MusicManagerSimple menu = Obj("menuMusic", music.transform).AddComponent<AudioSource>().gameObject.AddComponent<MusicManagerSimple>();
        menu.audio.clip = new AudioClip("menu");
        MusicManagerSimple main = Obj("mainMusic", music.transform).AddComponent<AudioSource>().gameObject.AddComponent<MusicManagerSimple>();
        main.isMainMusic = true;
        main.mainMusicDay = new AudioClip("day");
        main.mainMusicNight = new AudioClip("night");
        MusicManager manager = music.AddComponent<MusicManager>();
        manager.menuMusic = menu;
        manager.mainMusic = main;

        DayTimeColorManager day = Add<DayTimeColorManager>("DayTimeColorManager");
        day.colorDay = Palette(new Color(0.45f, 0.7f, 0.95f), new Color(0.3f, 0.35f, 0.45f), new Color(0.8f, 0.85f, 0.9f), 1f);
        day.colorSunset = Palette(new Color(0.95f, 0.45f, 0.2f), new Color(0.35f, 0.2f, 0.25f), new Color(0.95f, 0.7f, 0.5f), 1.2f);
        day.colorNight = Palette(new Color(0.03f, 0.04f, 0.12f), new Color(0.05f, 0.05f, 0.1f), new Color(0.9f, 0.8f, 0.4f), 1.5f);
        day.colorSunsrise = Palette(new Color(0.95f, 0.6f, 0.65f), new Color(0.3f, 0.25f, 0.35f), new Color(0.95f, 0.8f, 0.75f), 1.1f);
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
        story.textContainer0 = Obj("textContainer0").transform;
        story.textContainer = Obj("textContainer", story.textContainer0).transform;
        story.textMesh = Text("textMesh", "", story.textContainer);
        story.textsLoader = Add<TextsLoader>("textsLoader");
        story.textsLoader.texts = Resource("texts.txt");

        PilotMenuBody pilot = Add<PilotMenuBody>("pilot");
        pilot.hairMesh = Sprite("hairMesh", pilot.transform);
        pilot.beardMesh = Sprite("beardMesh", pilot.transform);
        pilot.hairs = new Texture2D[] { Tex("hairShort"), Tex("hairLong") };
        pilot.bears = new Texture2D[] { Tex("beardShort"), Tex("beardLong") };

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
}
