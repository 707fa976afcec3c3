/*
 * Drives the front-end scenes as a player would: the splash, the menu, the story hub, the tutorial
 * offer, the about and feedback pages, and the music and sound toggles. Each test starts a scene,
 * advances time or clicks buttons, then reads the loaded scene, GameManager and MusicManager
 * state, saved flags, what Host.Show prints and the console lines that links and social calls
 * write.
 */
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void SplashSetsTheShaderLevelGrowsTheLogoAndMovesOnToStory()
    {
        Host.Start("Splash");
        Host.Wait(1);
        // The level cap is the hardware score clamped to 0..10, times 1000, truncated: a score of
        // 7.25 gives 7250, and anything above 10 gives 10000.
        Assert.Equal((int)(Mathf.Clamp(HWInfo.score, 0, 10f) * 1000), Shader.globalMaximumLOD);
        Assert.True(Host.Find("logo").transform.localScale.x > 1.01f);
        Assert.Contains("_MainTex_Offset (-10.00, 0.00)", Host.Show("skyBg"));
        // Splash is still loaded at 2.9 seconds and Story is loaded at 3.1, so the switch falls
        // between them.
        Host.Wait(1.9f);
        Assert.Equal("Splash", Scene);
        Host.Wait(0.2f);
        Assert.Equal("Story", Scene);
    }

    [Fact]
    public void MenuFadesTheMusicInAndPlayStartsAFreshNormalGame()
    {
        Host.Start("Menu");
        Host.Wait(1);
        AudioSource menu = MusicManager.instance.menuMusic.audio;
        // One second in, the music is playing at a volume strictly between 0.2 and 0.8, which
        // shows the fade-in is still under way.
        Assert.True(menu.isPlaying && menu.volume > 0.2f && menu.volume < 0.8f);
        Assert.Contains("_MainTex_Offset (0.00, 0.10)", Host.Show("bgMenuTop1"));
        // Each run setting is moved off its default so the click below can be seen to reset it:
        // the daily and easy flags, the start position and the seed.
        GameManager.instance.currentGameIsDaily = GameManager.instance.currentGameIsEasy = true;
        GameManager.instance.startAtPosition = 30f;
        PRandom.SetSeed("kept");
        Host.Click("playButton");
        Assert.Equal("Story", Scene);
        Assert.False(GameManager.instance.currentGameIsDaily || GameManager.instance.currentGameIsEasy);
        Assert.Equal(0f, GameManager.instance.startAtPosition);
        Assert.NotEqual("kept", PRandom.GetCurrentSeedId());
        // The same AudioSource survives the scene change and keeps playing.
        Assert.Same(menu, MusicManager.instance.menuMusic.audio);
        Assert.True(menu.isPlaying);
    }

    [Fact]
    public void MenuAboutOpensAbout()
    {
        Host.Start("Menu");
        Host.Click("aboutButton");
        Assert.Equal("About", Scene);
    }

    [Fact]
    public void StoryTypesAWrappedTipAndSizesItsBox()
    {
        Host.Start("Story");
        // The tip text is swapped just after the scene loads, and the checks below expect this
        // eleven-word sentence wrapped after six words.
        Get<TextsLoader>("textsLoader").texts = new TextAsset("One two three four five six seven eight nine ten eleven.");
        Host.Wait(0.5f);
        // The displayed text is passed as the expected start, so this holds when whatever has been
        // typed by 0.5 seconds is a prefix of the first line plus the start of the second.
        Assert.StartsWith(Get<TextMesh>("textMesh").text, "One two three four five six\nseven");
        Host.Wait(1.5f);
        Assert.Equal("One two three four five six\nseven eight nine ten eleven.", Get<TextMesh>("textMesh").text);
        Assert.Equal(0.6f, Host.Find("textContainer").transform.localScale.y, 3);
    }

    [Fact]
    public void StoryPlayOffersTheTutorialUntilItIsDoneAndNoThanksMarksItDone()
    {
        Host.Start("Story");
        GameManager.instance.startAtPosition = 30f;
        Host.Click("playButton");
        Assert.Equal("OfferTutorial", Scene);
        Assert.Equal(0f, GameManager.instance.startAtPosition);
        Host.Click("noThanks");
        Assert.Equal(1, PlayerPrefs.GetInt("TUTORIAL_EVER_MADE", 0));
        Assert.Equal("Ingame", Scene);
        // Once the flag is saved, Play from Story goes straight to the run.
        Player.LoadLevel("Story");
        Host.Click("playButton");
        Assert.Equal("Ingame", Scene);
    }

    [Fact]
    public void TheTutorialOfferYesStartsTheTutorial()
    {
        Host.Start("OfferTutorial");
        Host.Click("yesTutorial");
        Assert.Equal("Tutorial", Scene);
        Assert.Equal(0, PlayerPrefs.GetInt("TUTORIAL_EVER_MADE", 0));
    }

    [Fact]
    public void StoryButtonsReachEveryPage()
    {
        Host.Start("Story");
        Host.Click("moregamesButton");
        Host.Click("highscoresButton");
        Host.Click("achievementsButton");
        // Opened links show up as console lines that start with url, and social calls as lines
        // that start with social.
        Assert.Contains("url market://search?q=pub:Game%20Studio\n", Output);
        Assert.Contains("social leaderboard\n", Output);
        Assert.Contains("social achievements\n", Output);
        Assert.True(Host.Find("hairMesh") == null || Host.Show("hairMesh").Contains("_MainTex hair"));
        // Each pair is a button and the scene it opens, and Story is reloaded before each click.
        foreach (string[] go in new[] { new[] { "toturialButton", "Tutorial" }, new[] { "aboutButton", "About" }, new[] { "feedbackButton", "FutureUpdates" } })
        {
            Player.LoadLevel("Story");
            Host.Click(go[0]);
            Assert.Equal(go[1], Scene);
        }
        Player.LoadLevel("Story");
        Host.Click("quitHiddenButton");
        Assert.True(Player.quit);
    }

    [Fact]
    public void AboutRatesOpensMoreGamesAndCloses()
    {
        Host.Start("About");
        Host.Click("rateButton");
        Host.Click("moreGamesButton");
        Assert.Contains("url market://details?id=example.gamestudio.arcade\n", Output);
        Assert.Contains("url market://search?q=pub:Game%20Studio\n", Output);
        Host.Click("closeButton");
        Assert.Equal("Story", Scene);
    }

    [Fact]
    public void FeedbackWritesAnEscapedMailAndGoesBack()
    {
        Host.Start("FutureUpdates");
        Host.Click("tellUs");
        // The subject and body are percent-encoded: spaces become %20, apostrophes %27, commas
        // %2C, colons %3A and the exclamation mark %21.
        Assert.Contains("url mailto:info@studio.example?subject=I%27ve%20got%20some%20ideas%20for%20Kapsula%21&body=Hey%2C%20I%27ve%20got%20the%20next%20ideas%20to%20help%20improving%20Kapsula%3A\n", Output);
        Host.Click("rate");
        Host.Click("moreGames");
        Assert.Contains("url market://details?id=example.gamestudio.arcade\n", Output);
        Assert.Contains("url market://search?q=pub:Game%20Studio\n", Output);
        Host.Click("back");
        Assert.Equal("Story", Scene);
    }

    [Fact]
    public void TheMusicButtonSavesItsFlagAndFadesTheMusicOutAndBackIn()
    {
        Host.Start("Story");
        Host.Wait(5);
        AudioSource menu = MusicManager.instance.menuMusic.audio;
        Host.Click("musicButton");
        Assert.Equal(1, PlayerPrefs.GetInt("__MUSIC_OFF", 0));
        Assert.Contains("_MainTex musicOff", Host.Show("musicIcon"));
        // Right after the click the music is still playing at between half and full volume, so it
        // fades out rather than stopping, and 0.2 seconds later it has stopped.
        Assert.True(menu.isPlaying && menu.volume < 1f && menu.volume > 0.5f);
        Host.Wait(0.2f);
        Assert.False(menu.isPlaying);
        Host.Click("musicButton");
        Assert.Equal(0, PlayerPrefs.GetInt("__MUSIC_OFF", 1));
        Assert.Contains("_MainTex musicOn", Host.Show("musicIcon"));
        // Turning the music back on restarts it below half volume, and it reaches full volume
        // within 0.2 seconds.
        Assert.True(menu.isPlaying && menu.volume < 0.5f);
        Host.Wait(0.2f);
        Assert.Equal(1f, menu.volume);
        Host.Click("sfxButton");
        Assert.Equal(1, PlayerPrefs.GetInt("__SFX_OFF", 0));
        Assert.False(MusicManager.sfxEnabled);
        // Going to About and back rebuilds Story, so the sound icon must come back from the saved
        // flag.
        Player.LoadLevel("About");
        Player.LoadLevel("Story");
        Assert.Contains("_MainTex sfxOff", Host.Show("sfxIcon"));
    }
}
