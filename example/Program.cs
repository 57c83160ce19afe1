// Plays the engine's part: builds the scene in code, runs frames and takes typed commands.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public const string Scene = "Game";
    public static SoundManager sound;

    /// <summary>
    /// Scene builder that SceneManager.LoadScene runs on every load, after the old objects have
    /// been marked destroyed and dropped, so each restart gets new objects and newly wired
    /// references.
    /// </summary>
    public static void Build()
    {
        var balloon = new GameObject("Player");
        // With gravityScale 0 the frame loop leaves the balloon's height unchanged; the tests
        // expect 0.4 once the first tap starts the round.
        balloon.AddComponent<Rigidbody2D>().gravityScale = 0;
        balloon.AddComponent<Collider2D>();
        var control = balloon.AddComponent<BaloonControll>();
        control.audioPlayer = balloon.AddComponent<AudioSource>();
        control.audioClip = new AudioClip();
        control.force = 200;

        var game = new GameObject().AddComponent<GameManager>();
        game.tapImages = new[] { new GameObject(), new GameObject() };
        game.gameOverPanel = new GameObject();

        var points = new GameObject().AddComponent<PointsManager>();
        points.score = new GameObject().AddComponent<Text>();
        points.highScore = new GameObject().AddComponent<Text>();
        points.gameOverScore = game.gameOverPanel.AddComponent<Text>();

        var spawner = new GameObject().AddComponent<ArrowSpawner>();
        spawner.transform.position = new Vector3(4, 0);
        // Prefabs are made with prefab set, so they stay out of the scene: tag searches count only
        // the copies Instantiate adds, and those copies take over the prefab's tag.
        spawner.arrow = new GameObject("Arrow", true);
        spawner.arrow.AddComponent<Collider2D>();
        spawner.arrow.AddComponent<Arrow>().particles = new GameObject("Untagged", true);
        spawner.powerUps = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            spawner.powerUps[i] = new GameObject("PowerUp", true);
            spawner.powerUps[i].AddComponent<Collider2D>();
            var powerUp = spawner.powerUps[i].AddComponent<PowerUp>();
            // Power becomes 1 for the first power-up and 3 for the second.
            powerUp.Power = (short)(i * 2 + 1);
            powerUp.sound = new AudioClip();
        }

        var edge = new GameObject();
        edge.transform.position = new Vector3(-4, 0);
        // A 1 by 20 collider at x -4 touches a unit collider whose centre is less than 1 away in x
        // and less than 10.5 away in y.
        edge.AddComponent<Collider2D>().size = new Vector2(1, 20);
        edge.AddComponent<PrefabDestroyer>();

        // Found later by its tag rather than through a field; the power-up test checks its
        // AudioSource.
        new GameObject("SoundPowerUp").AddComponent<AudioSource>();

        sound = new GameObject().AddComponent<SoundManager>();
        sound.gameObject.AddComponent<AudioSource>();
        sound.muteImage = new GameObject();
    }

    static void Main()
    {
        // Application.Quit only raises quitting, so this handler is what makes the quit command
        // end the process.
        Application.quitting += () => Environment.Exit(0);
        SceneManager.Register(Scene, Build);
        SceneManager.LoadScene(Scene);
        // One frame lets every Start run before the first command is read.
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string command = line.Trim();
            // Every accepted command advances frames; only wait changes the count, so "wait 50"
            // runs 50 frames, while mute, restart and quit each still run one.
            int frames = 1;
            if (command == "mute")
            {
                sound.muteUnmute();
            }
            else if (command == "restart")
            {
                GameManager.instance.restartGame();
            }
            else if (command == "quit")
            {
                GameManager.instance.exitGame();
            }
            else if (command != "tap" && !(command.StartsWith("wait ") && int.TryParse(command[5..], out frames)))
            {
                Console.WriteLine("unknown command: " + line);
                continue;
            }
            for (int i = 0; i < frames; i++)
            {
                Engine.Frame(command == "tap");
            }
            var points = PointsManager.instance;
            // Null once the balloon has been destroyed, because destroyed objects are removed from
            // the scene list.
            var balloon = GameObject.FindGameObjectWithTag("Player");
            Console.WriteLine($"{points.score.text} | {points.highScore.text} | "
                + (balloon == null ? "popped" : $"balloon at {balloon.transform.position.y:0.00}")
                + $" | arrows: {GameObject.FindGameObjectsWithTag("Arrow").Length}"
                + $" | power-ups: {GameObject.FindGameObjectsWithTag("PowerUp").Length}"
                + (GameManager.instance.gameOverPanel.activeSelf ? " | " + points.gameOverScore.text : "")
                + (sound.muteImage.activeSelf ? " | muted" : ""));
        }
    }
}
