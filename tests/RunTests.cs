/*
 * Plays the in-game scene on an empty track, placing capsules and gems by hand, then moves the
 * ship with touches. The tests read the lane, multiplier, gems and shield, the stuck list from
 * Host.Show, and whether the lose panel is up. Later tests cover the seeded track builder, the
 * loss screen, upgrades and the pattern parser.
 */
using UnityEngine;
using Xunit;

public class RunTests : SceneTest
{
    [Fact]
    public void TouchesChangeLaneAndStopAtTheEdges()
    {
        StartRun("Ingame");
        // The ship starts in lane 0, so the fourth left touch and the seventh right touch are
        // refused at the edges -3 and 3.
        for (int i = 0; i < 4; i++) Host.Touch(true);
        Assert.Equal(-3, ship.lane);
        for (int i = 0; i < 7; i++) Host.Touch(false);
        Assert.Equal(3, ship.lane);
        Assert.Contains("ship lane 3,", Host.Show());
    }

    [Fact]
    public void ASideCapsuleSticksAndAnotherSticksBeyondIt()
    {
        StartRun("Ingame");
        // Near arrives beside the ship in lane 1, far trails it by 0.25 in lane 2, and apart in
        // lane -2 touches nothing.
        CubeController near = Capsule(1, 0), far = Capsule(2, 1, 0.25f), apart = Capsule(-2, 1);
        Host.Wait(1.5f);
        Assert.True(near.isSticked && far.isSticked);
        Assert.False(apart.isSticked);
        Assert.Contains("stuck: lane 1 colour 0; lane 2 colour 1;", Host.Show());
        // Stuck capsules keep their place beside the ship, so moving it to lane -1 shifts them to
        // lanes 0 and 1.
        Host.Touch(true);
        Host.Wait(0.1f);
        Assert.Contains("ship lane -1,", Host.Show());
        Assert.Contains("stuck: lane 0 colour 0; lane 1 colour 1;", Host.Show());
    }

    [Fact]
    public void ACapsuleOfTheStuckColourClearsOutwardRaisingTheMultiplier()
    {
        StartRun("Ingame");
        Capsule(1, 0);
        Capsule(2, 1, 0.25f);
        Host.Wait(1.5f);
        // A colour-0 capsule hitting the stuck colour-0 one clears both stuck capsules, leaving
        // the multiplier at 3, an empty stuck list and no loss.
        CubeController hit = Capsule(1, 0);
        Host.Wait(1);
        Assert.True(hit.setToExplode);
        Assert.Equal(3, ship.multiplier);
        Assert.Contains("stuck:\n", Host.Show());
        Assert.False(Lost);
    }

    [Fact]
    public void AnotherColourKillsUnlessTheShieldTakesIt()
    {
        StartRun("Ingame", ("SHIELD-LEVEL", 1));
        Assert.True(ship.upgradeHasShield);
        Capsule(1, 0);
        Host.Wait(1);
        // A second colour in the occupied lane would end the run. The shield takes the hit
        // instead, is spent, and sets its speed increment to 1.6.
        Capsule(1, 2);
        Host.Wait(1);
        Assert.False(Lost);
        Assert.False(ship.upgradeHasShield || ship.shieldShipRender.renderer.enabled);
        Assert.Equal(1.6f, ship.upgradeShieldSpeedIncr);
        // Three seconds later time runs at normal speed again, and a second wrong colour then ends
        // the run and slows time.
        Host.Wait(3);
        Assert.Equal(1f, Time.timeScale);
        Capsule(0, 2);
        Host.Wait(1);
        Assert.True(Lost);
        Assert.True(Time.timeScale < 1f);
    }

    [Fact]
    public void AWallOfTheEdgeCapsulesColourKnocksItOff()
    {
        StartRun("Ingame");
        // Two left touches put the ship in lane -2, so the capsule sticks in the edge lane -3.
        Host.Touch(true);
        Host.Touch(true);
        CubeController cube = Capsule(-3, 2);
        Host.Wait(1);
        Assert.True(cube.isSticked);
        // With walls of another colour the move is refused and the capsule stays. With walls of
        // its colour the ship reaches -3 and the capsule is knocked off, raising the multiplier to
        // 2.
        foreach (SideLeftWall wall in Object.FindObjectsOfType(typeof(SideLeftWall))) wall.GetComponent<RailShaper>().colorIndex = 1;
        Host.Touch(true);
        Assert.Equal(-2, ship.lane);
        Assert.True(cube.isSticked);
        foreach (SideLeftWall wall in Object.FindObjectsOfType(typeof(SideLeftWall))) wall.GetComponent<RailShaper>().colorIndex = 2;
        Host.Touch(true);
        Assert.Equal(-3, ship.lane);
        Assert.False(cube.isSticked);
        Assert.Equal(2, ship.multiplier);
        Assert.Equal(new Color(1f, 0.8f, 0f), Get<TextMesh>("multiplierTxt").color);
    }

    [Fact]
    public void GemsCountTimesTheMultiplierInTheShipsAndTheStuckLanes()
    {
        StartRun("Ingame");
        Capsule(-1, 0);
        Host.Wait(1);
        // At multiplier 3, a gem in the ship's lane counts 3 and one in the stuck lane -1 counts 3
        // more, while lane 2 adds nothing, for 6 in all.
        ship.multiplier = 3;
        Gem(0);
        Host.Wait(0.5f);
        Assert.Equal(3, ship.gemsTaken);
        Assert.Contains("audio once gem", Output);
        // Sound effects are off from here, so only the first gem sound is printed.
        MusicManager.sfxEnabled = false;
        Gem(-1);
        Gem(2);
        Host.Wait(0.5f);
        Assert.Equal(6, ship.gemsTaken);
        Assert.Equal("6", Get<TextMesh>("gemsTxt").text);
        Assert.Equal(2, Output.Split("audio once gem").Length);
    }

    static string Capsules()
    {
        string s = "";
        foreach (CubeController c in Object.FindObjectsOfType(typeof(CubeController))) s += c.lane + "@" + c.tposition + "/" + c.colorIndex + " ";
        return s;
    }

    [Fact]
    public void TheRunBuildsItsTrackAheadFromTheSeedAndSpeedsUp()
    {
        string[] runs = new string[2];
        for (int i = 0; i < 2; i++)
        {
            // Without EmptyTrack the builder places the capsules itself, and the same seed must
            // give the same list.
            Host.Start("Ingame");
            PRandom.SetSeed("same");
            Host.Wait(1.5f);
            runs[i] = Capsules();
        }
        Assert.Equal(runs[0], runs[1]);
        ship = Get<MainCubeController>("mainCube");
        float speed = ship.speed;
        Assert.NotEmpty(runs[0]);
        Assert.True(Get<PathMakerController>("pathMaker").createdSplineUpToTime >= ship.tposition + 1.5f);
        Assert.True(Get<RailShaper>("sideLeft").toTPos > ship.tposition);
        Assert.True(Object.FindObjectsOfType(typeof(Renderer)).Length > 40);
        Host.Wait(1.5f);
        Assert.True(ship.speed > speed || Host.Find("losePanel") != null);
        Assert.Contains("screenshot " + Application.persistentDataPath, Output);
    }

    [Fact]
    public void TheLossBanksTheGemsKeepsTheBestAndSlowsTime()
    {
        // The ten banked gems plus the one taken in the run make the 11 saved at the loss.
        StartRun("Ingame", ("TOTAL-GEMS", 10));
        Gem(0);
        Host.Wait(2);
        Capsule(0, 1);
        Host.Wait(1);
        Assert.True(Lost);
        Assert.True(Time.timeScale < 1f);
        int best = PlayerPrefs.GetInt("BEST-SCORE", 0);
        Assert.InRange(best, 1, (int)ship.GetMetersRan());
        Assert.Equal(11, PlayerPrefs.GetInt("TOTAL-GEMS", 0));
        Assert.Equal("11", Get<TextMesh>("totalGemsTxt").text);
        Assert.Equal(best.ToString(), Get<TextMesh>("bestTxt").text);
        Assert.False(Get<UpgradeHud>("gemUpgrade").hidden);
        Host.Wait(2);
        // The start position is reset so the retry begins at 0, and the best score must not change
        // after the second loss.
        GameManager.instance.startAtPosition = 0f;
        Host.Click("retryButton");
        Assert.Equal(1f, Time.timeScale);
        ship = Get<MainCubeController>("mainCube");
        track = Get<TrackManager>("trackManager");
        EmptyTrack();
        Capsule(0, 1);
        Host.Wait(3);
        Assert.True(Lost);
        Assert.Equal(best, PlayerPrefs.GetInt("BEST-SCORE", 0));
        Host.Click("menuButton");
        Assert.Equal("Story", Scene);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AnUpgradeIsBoughtWithEnoughGemsAndTheOthersCheckAgain()
    {
        StartRun("Ingame", ("TOTAL-GEMS", 1000));
        Capsule(0, 1);
        Host.Wait(3);
        Host.Click("multiplierGetIt");
        Assert.NotNull(Host.Find("multiplierConfirm"));
        Host.Click("gemUpgrade");
        Assert.Null(Host.Find("multiplierConfirm"));
        Assert.Null(Host.Find("gemNotEnoughGems"));
        Host.Click("multiplierGetIt");
        Host.Click("multiplierConfirm");
        Assert.Equal(1, UpgradesManager.instance.multiplierLevel);
        // The first multiplier level costs 200 of the 1000 gems.
        Assert.Equal(800, PlayerPrefs.GetInt("TOTAL-GEMS", 0));
        Assert.Equal("800", Get<TextMesh>("totalGemsTxt").text);
        // After that purchase the gem upgrade cannot be bought, and it shows its not-enough-gems
        // notice.
        Assert.False(Host.Click("gemGetIt"));
        Host.Click("gemUpgrade");
        Assert.NotNull(Host.Find("gemNotEnoughGems"));
        Assert.Equal(0, UpgradesManager.instance.gemLevel);
    }

    [Fact]
    public void TheLastLevelUnlocksItsAchievementAndTheNextRunUsesIt()
    {
        StartRun("Ingame", ("TOTAL-GEMS", 50000), ("MULTIPLIER-LEVEL", 13), ("GEM-LEVEL", 10));
        // Saved levels map to level plus one: multiplier level 13 gives 14, and gem level 10 gives
        // 11 at the top level.
        Assert.Equal(14, ship.multiplier);
        Assert.Equal(11f, ship.upgradeGemsQ);
        Assert.Equal("MAX LEVEL!", Get<TextMesh>("gemDescription").text);
        Capsule(0, 1);
        Host.Wait(3);
        Host.Click("multiplierGetIt");
        Host.Click("multiplierConfirm");
        Assert.Contains("social achievement ach_unlock_all_multiplier 100%", Output);
        GameManager.instance.startAtPosition = 0f;
        Host.Click("retryButton");
        Host.Wait(Host.Step);
        Assert.Equal(15, Get<MainCubeController>("mainCube").multiplier);
        Assert.Equal("MAX LEVEL!", Get<TextMesh>("multiplierDescription").text);
        Assert.Null(Host.Find("multiplierGetIt"));
    }

    [Fact]
    public void PatternsParseIntoReversedLanesAndBigOnesAreMarked()
    {
        Host.Reset();
        PatternLoader loader = new GameObject("patterns").AddComponent<PatternLoader>();
        // A semicolon ends a pattern, which gives three patterns. Rows are stored last first, so
        // lines[0] of the third is ......X, with X read as -1 and a dot as 0.
        loader.patternsTxt = new TextAsset("...X...;\nX.X.X..;\n.X.....\r\n......X;\n");
        Player.Frame(Host.Step);
        Assert.Equal(3, loader.patterns.Length);
        Assert.False(loader.patterns[0].IsBig());
        Assert.True(loader.patterns[1].IsBig() && loader.patterns[2].IsBig());
        Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, -1 }, loader.patterns[2].lines[0].colors);
        Assert.Equal(1, loader.patterns[2].lines[1].qcubes);

        StartRun("Ingame");
        PatternLoader.Pattern[] shipped = Get<PatternLoader>("trackManager").patterns;
        Assert.Contains(shipped, p => p.IsBig());
        Assert.Contains(shipped, p => !p.IsBig());
    }
}
