/*
 * Walks the tutorial step by step, reading TutorialManager's level after each required move: lane
 * changes, sticking, clearing, continue buttons, a wall knock-off and a final gem. It also checks
 * the menu music and the saved tutorial flag.
 */
using UnityEngine;
using Xunit;

public class TutorialTests : SceneTest
{
    static int Step { get { return TutorialManager.currentLevel; } }

    static CubeController[] Stuck()
    {
        return System.Array.FindAll((CubeController[])Object.FindObjectsOfType(typeof(CubeController)), c => c.isSticked);
    }

    [Fact]
    public void TheStepsAdvanceOnTheMovesAndContinueToTheEnd()
    {
        StartRun("Tutorial");
        // A capsule sent before the first move does not stick.
        CubeController early = Capsule(1, 0);
        Host.Wait(1.5f);
        Assert.False(early.isSticked || MusicManager.instance.menuMusic.audio.isPlaying);
        Assert.Contains("text message0: Touch the left half", Host.Show());
        Host.Touch(true);
        Host.Touch(false);
        Assert.Equal(1, Step);

        // Two capsules reach the ship's sides together: one sticks.
        Capsule(-1, 0);
        Capsule(1, 0);
        Host.Wait(1.5f);
        Assert.Equal(2, Step);
        CubeController stuck = Assert.Single(Stuck());
        // A capsule in the stuck lane with the stuck colour clears it, which reaches step 3 with
        // multiplier 2.
        Capsule(stuck.lane, stuck.colorIndex);
        Host.Wait(1.5f);
        Assert.Equal(3, Step);
        Assert.Equal(2, ship.multiplier);

        // The continue button cannot be clicked until after the 1.5 second wait.
        Assert.False(Host.Click("continue3"));
        Host.Wait(1.5f);
        Host.Click("continue3");
        Host.Wait(0.5f);
        Assert.Equal(4, Step);
        Host.Wait(1.5f);
        Host.Click("continue4");
        Assert.Equal(5, Step);

        // Step 5 sticks a capsule beside the ship, and only that one.
        stuck = Assert.Single(Stuck());
        Capsule(-1, 0);
        Host.Wait(1.5f);
        Assert.Single(Stuck());
        Host.Touch(false);
        Host.Touch(false);
        // With every rail recoloured to the stuck capsule's colour, the next right touch knocks
        // the capsule off and completes step 5.
        foreach (RailShaper wall in Object.FindObjectsOfType(typeof(RailShaper))) wall.colorIndex = stuck.colorIndex;
        Host.Touch(false);
        Host.Wait(0.1f);
        Assert.Equal(6, Step);
        Assert.Empty(Stuck());

        Host.Wait(1.5f);
        Host.Click("continue6");
        Assert.Equal(7, Step);
        // A gem in the ship's lane ends the tutorial, and the game returns to Story with the flag
        // saved.
        Gem(ship.lane);
        Host.Wait(1);
        Assert.Equal("Story", Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("TUTORIAL_EVER_MADE", 0));
        Assert.True(MusicManager.instance.menuMusic.audio.isPlaying);
        Host.Click("playButton");
        Assert.Equal("Ingame", Scene);
    }

    [Fact]
    public void QuitLeavesForStoryWithTheMenuMusic()
    {
        StartRun("Tutorial");
        Host.Wait(1);
        Assert.False(MusicManager.instance.menuMusic.audio.isPlaying);
        Host.Click("quitTutorial");
        Assert.Equal("Story", Scene);
        Assert.True(MusicManager.instance.menuMusic.audio.isPlaying);
        // Quitting leaves the flag unsaved.
        Assert.Equal(0, PlayerPrefs.GetInt("TUTORIAL_EVER_MADE", 0));
    }
}
