/*
 * Drives the game through the stub engine. The constructor builds a fresh scene for each test,
 * helpers step frames with or without a tap, and assertions read the balloon, flying objects,
 * texts and stored keys through tags, singletons and PlayerPrefs. Instead of waiting for the
 * spawner, tests place prefab copies straight onto the balloon or the left edge, so a collision
 * happens on the next frame. Loading replaces every scene object, but PlayerPrefs is static, so
 * tests set the stored keys they rely on themselves.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests
{
    public GameTests()
    {
        // PlayerPrefs is static and outlives a test, so the stored mute flag is reset before the
        // scene is built.
        PlayerPrefs.SetInt("SoundMuted", 0);
        SceneManager.Register(Program.Scene, Program.Build);
        // Loading and then running one frame lets every Start run before the test body.
        Restart();
    }

    static GameObject Balloon => GameObject.FindGameObjectWithTag("Player");

    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    /// <summary>
    /// Prefabs never enter the scene, so only placed or spawned copies are counted.
    /// </summary>
    static GameObject[] Flying => Tagged("Arrow").Concat(Tagged("PowerUp")).ToArray();

    static void Frame(int count = 1, bool tap = false)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(tap);
        }
    }

    /// <summary>
    /// The copy takes the prefab's tag and clones of its components, and joins the scene at once.
    /// </summary>
    static void Place(GameObject prefab, float x, float y) => UnityEngine.Object.Instantiate(prefab, new Vector3(x, y), Quaternion.identity);

    static void Lose()
    {
        // An arrow copy on the balloon's spot makes the next frame's overlap check call
        // OnTriggerEnter2D for that pair.
        Place(ArrowSpawner.instance.arrow, -1.6f, Balloon.transform.position.y);
        Frame();
    }

    static void Restart()
    {
        SceneManager.LoadScene(Program.Scene);
        Frame();
    }

    [Fact]
    public void FirstTapStartsTheRoundOnce()
    {
        Frame(tap: true);
        Assert.All(GameManager.instance.tapImages, i => Assert.False(i.activeSelf));
        Frame(10);
        int spawned = Flying.Length;
        Assert.NotEqual(0, spawned);
        Frame(10, true);
        // Ten more tapped frames leave the count unchanged, so the later taps start no further
        // spawning.
        Assert.Equal(spawned, Flying.Length);
        Lose();
        Frame(tap: true);
        Assert.False(GameManager.instance.gameStart);
    }

    [Fact]
    public void BalloonFallsOnlyInTheRoundAndRisesOnTap()
    {
        Frame(10);
        // The balloon starts at (-1.6, 0) and stays there until the first tap.
        Assert.Equal(new Vector3(-1.6f, 0), Balloon.transform.position);
        Frame(tap: true);
        Frame();
        Assert.Equal(0.4f, Balloon.GetComponent<Rigidbody2D>().gravityScale);
        float y = Balloon.transform.position.y;
        Frame(tap: true);
        Assert.True(Balloon.transform.position.y > y);
        Assert.True(Balloon.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void SpawnerSendsArrowsAndPowerUpsLeft()
    {
        Frame(tap: true);
        // Starting from the spawner's x of 4, each object has moved left by 0.09 to 0.21 by this
        // point.
        Frame(7);
        Assert.NotEmpty(Flying);
        Assert.Equal(GameManager.instance.arrowsSpawned, Tagged("Arrow").Length);
        Assert.All(Flying, o => Assert.InRange(o.transform.position.x, 3.79f, 3.91f));
        Assert.All(Flying, o => Assert.InRange(o.transform.position.y, -4.5f, 4.5f));
    }

    [Fact]
    public void EveryTenArrowsShortenTheDelayDownToHalfASecond()
    {
        GameManager.instance.arrowsSpawned = 10;
        Frame();
        // Ten spawned arrows bring the delay to 1.9, compared to four decimal places, and zero the
        // counter.
        Assert.Equal(1.9f, ArrowSpawner.instance.spawnDelay, 4);
        Assert.Equal(0, GameManager.instance.arrowsSpawned);
        ArrowSpawner.instance.spawnDelay = 0.5f;
        GameManager.instance.arrowsSpawned = 10;
        Frame();
        Assert.Equal(0.5f, ArrowSpawner.instance.spawnDelay);
    }

    [Fact]
    public void PowerUpOnTheBalloonScoresItsPower()
    {
        var powerUp = ArrowSpawner.instance.powerUps[1].GetComponent<PowerUp>();
        // powerUps[1] was built with Power 3, so the score should read "Score: 3".
        Place(powerUp.gameObject, -1.6f, 0);
        Frame(2);
        Assert.Equal("Score: " + powerUp.Power, PointsManager.instance.score.text);
        Assert.True(Tagged("SoundPowerUp")[0].GetComponent<AudioSource>().isPlaying);
        Assert.Empty(Flying);
    }

    [Fact]
    public void LeftEdgeScoresArrowsOnly()
    {
        // The two copies sit 6 apart in y, too far to touch each other, while both overlap the
        // edge at x -4.
        Place(ArrowSpawner.instance.arrow, -4, 3);
        Place(ArrowSpawner.instance.powerUps[0], -4, -3);
        Frame(2);
        Assert.Empty(Flying);
        Assert.Equal("Score: 1", PointsManager.instance.score.text);
    }

    [Fact]
    public void ArrowPopsTheBalloonAndEndsTheRound()
    {
        Frame(tap: true);
        Frame(6);
        var before = Tagged("Untagged");
        PointsManager.instance.addPoint(3);
        Lose();
        Assert.Null(Balloon);
        var burst = Tagged("Untagged").Except(before).Single();
        var xs = Flying.Select(o => o.transform.position.x).ToArray();
        Frame(150);
        // 150 frames are 3 seconds at 0.02 each; == uses the stub's rule that a destroyed object
        // equals null.
        Assert.True(burst == null);
        Assert.Equal(xs, Flying.Select(o => o.transform.position.x));
        Assert.True(GameManager.instance.gameOverPanel.activeSelf);
        Assert.Equal("Your Score: 3", PointsManager.instance.gameOverScore.text);
    }

    [Fact]
    public void RestartStartsAnewAndShowsTheHighScoreUntilBeaten()
    {
        PlayerPrefs.SetInt("HighScore", 5);
        PointsManager.instance.addPoint(3);
        Lose();
        GameManager.instance.restartGame();
        Frame();
        Assert.False(GameManager.instance.gameOver);
        Assert.Equal("Score: 0", PointsManager.instance.score.text);
        // The stored 5 stays shown because this round's 3 did not beat it.
        Assert.Equal("High Score: 5", PointsManager.instance.highScore.text);
        PointsManager.instance.addPoint(7);
        Lose();
        Assert.Equal(7, PlayerPrefs.GetInt("HighScore"));
    }

    [Fact]
    public void AdShowsAtTheFirstLossThenEveryTwelfth()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        // Each pair is a stored ad counter and whether Lose shows an ad; the counter becomes
        // stored % 11 + 1, so 0 gives 1, 5 gives 6 and 11 wraps to 1.
        foreach (var (stored, shown) in new[] { (0, true), (5, false), (11, true) })
        {
            PlayerPrefs.SetInt("AdPlayed", stored);
            Restart();
            // Clearing after the restart leaves only the output written during Lose.
            output.GetStringBuilder().Clear();
            Lose();
            Assert.Equal(shown, output.ToString() != "");
            Assert.Equal(stored % 11 + 1, PlayerPrefs.GetInt("AdPlayed"));
        }
    }

    [Fact]
    public void ExitRaisesQuitting()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        GameManager.instance.exitGame();
        Assert.True(quit);
    }

    [Fact]
    public void MuteTogglesAndIsStored()
    {
        void Check(bool muted)
        {
            Frame();
            Assert.Equal(muted ? 1 : 0, PlayerPrefs.GetInt("SoundMuted"));
            Assert.Equal(muted, Program.sound.muteImage.activeSelf);
            Assert.Equal(muted, Program.sound.GetComponent<AudioSource>().mute);
        }
        Program.sound.muteUnmute();
        Check(true);
        Program.sound.muteUnmute();
        Check(false);
        // A stored 1 makes the rebuilt scene start muted.
        PlayerPrefs.SetInt("SoundMuted", 1);
        Restart();
        Check(true);
    }
}
