/*
 * Calls shared services directly rather than through buttons: GameManager checkpoints, the daily
 * checkpoint saved when a run ends, the seeded PRandom sequence and TextureScale resampling.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PublicCallsTests : SceneTest
{
    [Fact]
    public void CheckpointsSnapDownNeverFallAndResumeTwoBefore()
    {
        Host.Start("Story");
        GameManager game = GameManager.instance;
        // 23.7 is stored as 20 and resumes at 18, two before. A later 12 does not lower it, while
        // 35 resumes at 33. This fits snapping down to a multiple of five.
        game.SaveProgress("track", 23.7f);
        Assert.Equal(20f, PlayerPrefs.GetFloat("LAST-CHECKPOINT-track"));
        Assert.Equal(18f, game.GetProgress("track"));
        game.SaveProgress("track", 12f);
        Assert.Equal(18f, game.GetProgress("track"));
        game.SaveProgress("track", 35f);
        Assert.Equal(33f, game.GetProgress("track"));
        // A stored 1.5 reads back as 1.5, not -0.5, and a missing key gives 0.
        SPlayerPrefs.SetFloat("LAST-CHECKPOINT-small", 1.5f);
        Assert.Equal(1.5f, game.GetProgress("small"));
        Assert.Equal(0f, game.GetProgress("none"));
    }

    [Fact]
    public void ADailyRunSavesItsCheckpointWhenItEnds()
    {
        Host.Start("Story");
        GameManager.instance.currentGameIsDaily = true;
        GameManager.instance.startAtPosition = 23f;
        PRandom.SetDailySeed();
        Player.LoadLevel("Ingame");
        ship = Get<MainCubeController>("mainCube");
        track = Get<TrackManager>("trackManager");
        EmptyTrack();
        Host.Wait(0.1f);
        Capsule(0, 1);
        Host.Wait(2);
        Assert.True(Lost);
        // The daily run started at 23 leaves checkpoint 20 under the daily seed id.
        Assert.Equal(20f, PlayerPrefs.GetFloat("LAST-CHECKPOINT-" + PRandom.GetDailySeedId()));
    }

    [Fact]
    public void OneSeedGivesOneSequenceMirroredBelowZeroWithTheIntMaxExcluded()
    {
        PRandom.SetSeed("a");
        int[] first = Enumerable.Range(0, 50).Select(PRandom.Int).ToArray();
        PRandom.SetSeed("b");
        Assert.NotEqual(first, Enumerable.Range(0, 50).Select(PRandom.Int).ToArray());
        PRandom.SetSeed("a");
        Assert.Equal(first, Enumerable.Range(0, 50).Select(PRandom.Int).ToArray());
        // Negative indices mirror positive ones, and indices 1024 apart give the same value.
        Assert.Equal(PRandom.Int(7), PRandom.Int(-7));
        Assert.Equal(PRandom.Int(3), PRandom.Int(1027));
        // Over one full period every lane from -3 to 3 appears and 4 never does.
        int[] lanes = Enumerable.Range(0, 1024).Select(i => PRandom.Range(i, -3, 4)).ToArray();
        Assert.Equal(Enumerable.Range(-3, 7), lanes.Distinct().OrderBy(l => l));

        PRandom.SetDailySeed();
        Assert.Equal(DateTime.Now.ToString("d-M-y"), PRandom.GetCurrentSeedId());
    }

    [Fact]
    public void TextureScaleBlendsAGradientOnAWorkerThread()
    {
        Texture2D tex = new Texture2D(3, 2);
        tex.SetPixels(new[] { new Color(0f, 0f, 0f), new Color(0.5f, 0f, 0f), new Color(1f, 0f, 0f),
                              new Color(0f, 1f, 0f), new Color(0.5f, 1f, 0f), new Color(1f, 1f, 0f) });
        TextureScale scale = new TextureScale();
        scale.Scale(tex, 4, 2);
        // Scaling runs on a worker thread, so the test polls isDone for up to ten seconds.
        for (DateTime end = DateTime.Now.AddSeconds(10); !scale.isDone && DateTime.Now < end; ) System.Threading.Thread.Sleep(5);
        Assert.True(scale.isDone);
        // The values fit a step of (old size − 1) / new size. Across, 2/4 gives source x 0, 0.5, 1
        // and 1.5, so red runs 0 to 0.75. Down, 1/2 gives green 0 and 0.5.
        Assert.Equal(new[] { 0f, 0.25f, 0.5f, 0.75f, 0f, 0.25f, 0.5f, 0.75f }, scale.newColors.Select(c => c.r));
        Assert.Equal(new[] { 0f, 0f, 0f, 0f, 0.5f, 0.5f, 0.5f, 0.5f }, scale.newColors.Select(c => c.g));
    }
}
