/*
 * Drives the game only through Example's Play, one 0.02-second frame per step, and checks
 * positions, tags, score text, saved values and material colours. The constructor saves "0" as the
 * high score and calls Load, so each test starts from a freshly built scene, though the shared
 * materials are not reset. PlayUntilOver steps one frame at a time until the game-over canvas is
 * active. It then checks that movement, camera following and spawning have all stopped.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Example;

// The engine's state is static, so the tests share one class.
public class GameTests
{
    /// <summary>
    /// These properties are evaluated on each access, so they follow whatever objects the latest
    /// build made.
    /// </summary>
    static Vector3 Position => player.transform.position;
    static Transform Camera => GameObject.FindGameObjectWithTag("MainCamera").transform;
    static Spawner Spawner => GameObject.FindGameObjectWithTag("Spawner").GetComponent<Spawner>();
    static Color[] Colours => new[] { obstacleMaterial.color, playerMaterial.color, mapMaterial.color };

    public GameTests()
    {
        PlayerPrefs.SetString("HighScore", "0");
        Load();
    }

    static void PlayUntilOver(string keys = "")
    {
        // The loop runs at most 5000 frames, which is 100 seconds of game time.
        for (int i = 0; i < 5000 && !canvas.activeSelf; i++)
        {
            Play(keys, 1);
        }
        Assert.False(player.GetComponent<PlayerMovement>().enabled || Camera.GetComponent<CameraFollow>().enabled || Spawner.playerAlive);
    }

    [Fact]
    public void AKeyStartsTheRun()
    {
        Play("", 100);
        Assert.Equal(new Vector3(0, 0.5f, 0), Position);
        Assert.Empty(Obstacles());
        Play("x", 1);
        Assert.True(player.GetComponent<PlayerMovement>().enabled && Spawner.enabled && !startScreen.activeSelf);
    }

    [Fact]
    public void PlayerGoesForwardAndSteers()
    {
        Play("d", 5);
        // Any held key starts the run, so d both starts it and steers right.
        Assert.True(Position.x > 1 && Position.z > 0);
        Play("a", 20);
        Assert.True(Position.x < -1);
    }

    [Fact]
    public void CameraFollowsUntilTheRunEnds()
    {
        Play("x", 60);
        Assert.Equal(Position + new Vector3(0, 2, -6), Camera.position);
        PlayUntilOver();
        var last = Camera.position;
        Play("", 10);
        Assert.Equal(last, Camera.position);
    }

    [Fact]
    public void ScoreIsDistanceOverFiveAndPast300TheColoursChange()
    {
        Play("d", 6);
        Play("", 100);
        // The score text is z over five with no decimals: for example, z 250.4 shows 50.
        Assert.Equal((Position.z / 5).ToString("0"), score.text);
        Play("", 3500);
        Assert.True(int.Parse(score.text) > 300);
        Assert.Equal(lateColors, Colours.Append(Camera.GetComponent<Camera>().backgroundColor));
        Assert.Equal(lateColors[3], RenderSettings.fogColor);
    }

    [Fact]
    public void ObstaclesSpawnAheadEachDelayUntilTheRunEnds()
    {
        Play("x", 46);
        Assert.Empty(Obstacles());
        Play("", 10);
        Assert.True(Obstacles().Single().transform.position.z > Position.z + 50);
        Play("", 50);
        Assert.Equal(2, Obstacles().Length);
        PlayUntilOver();
        int count = Obstacles().Length;
        Play("", 200);
        // The upper bound tolerates one late spawn after the run has ended.
        Assert.InRange(Obstacles().Length, count, count + 1);
    }

    [Fact]
    public void ObstaclesBehindThePlayerAreCleared()
    {
        Play("d", 6);
        Play("", 1000);
        // The margin of 13 is the cleaner's offset of 10, plus half its depth, 2.5, plus half an
        // obstacle's depth, 0.5.
        Assert.All(Obstacles(), o => Assert.True(o.transform.position.z > Position.z - 13));
    }

    [Fact]
    public void HittingAnObstacleEndsTheRunButTheFloorDoesNot()
    {
        Play("x", 40);
        Assert.False(canvas.activeSelf);
        PlayUntilOver();
        // A y above 0 shows the player is still on the floor and has not fallen.
        Assert.True(canvas.activeSelf && Position.y > 0);
    }

    [Fact]
    public void RunningOffTheFloorEndsTheRun()
    {
        PlayUntilOver("d");
        // An x past 10 is beyond the floor's half-width.
        Assert.True(canvas.activeSelf && Position.x > 10);
    }

    [Fact]
    public void TheBestScoreIsSavedAndShown()
    {
        Play("x", 1);
        PlayUntilOver();
        Play("", 60);
        string best = PlayerPrefs.GetString("HighScore");
        Assert.True(int.Parse(best) > 5);
        Assert.Equal(best, canvas.GetComponent<Text>().text);
        // The test expects x to reload here and running off the floor to score less, so the saved
        // best stays the same.
        Play("x", 2);
        PlayUntilOver("d");
        Play("", 1);
        Assert.Equal((best, best), (PlayerPrefs.GetString("HighScore"), canvas.GetComponent<Text>().text));
    }

    [Fact]
    public void AKeyAfterTheDelayPlaysAgainWithTheStartingColours()
    {
        Play("d", 6);
        Play("", 3500);
        PlayUntilOver("d");
        var first = player;
        // These 40 frames, 0.8 seconds, fall inside the replayDelay of 1, and the test expects no
        // reload; after 20 more frames, 1.2 seconds in all, x reloads.
        Play("x", 40);
        Assert.Same(first, player);
        Play("", 20);
        Play("x", 2);
        Assert.NotSame(first, player);
        Assert.Equal(("0", new Vector3(0, 0.5f, 0)), (score.text, Position));
        Assert.Equal(startColors[..3], Colours);
    }

    // Prefab i is 1 + i wide: under 100 only prefabs 1 and 2, past 200 only 4 to 8.
    [Fact]
    public void ObstaclesGetHarderWithTheScoreAndNeverComeFromPrefabZero()
    {
        Play("d", 6);
        for (int i = 0; i < 3300; i++)
        {
            Play("", 1);
            int reached = int.Parse(score.text);
            // Scores near the thresholds are skipped, since obstacles placed just before a
            // threshold are still in view just after it.
            foreach (var obstacle in Obstacles().Where(o => reached < 95 || reached > 215))
            {
                Assert.InRange(obstacle.transform.localScale.x, reached < 95 ? 2 : 5, reached < 95 ? 3 : 9);
            }
        }
    }
}
