// Does the engine's part: builds the scripts' one scene and plays it on the keys given.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example
{
    /// <summary>
    /// Indexes 0 to 2 colour the obstacle, player and map materials below, and index 3 colours the
    /// camera background and fog; Replay gets only the first three.
    /// </summary>
    public static readonly Color[] startColors = { new(1, 0, 0), new(0, 0, 1), new(1, 1, 1), new(0.5f, 0.8f, 1) };
    // Shared assets: made once for the program's run, they outlive a reload.
    public static readonly Material obstacleMaterial = new() { color = startColors[0] }, playerMaterial = new() { color = startColors[1] },
        mapMaterial = new() { color = startColors[2] };
    /// <summary>
    /// These are in the same order as startColors, and ScoreManagement receives all four; the tests
    /// expect them once the score passes 300.
    /// </summary>
    public static readonly Color[] lateColors = { new(1, 1, 0), new(1, 0, 1), new(0, 0, 0), new(0.2f, 0, 0.3f) };
    /// <summary>
    /// Every Build reassigns these, so after a reload they point at the new scene's objects rather
    /// than those of the previous build.
    /// </summary>
    public static GameObject player, canvas, startScreen;
    public static Text score;

    /// <summary>
    /// Each argument is keys:frames, so d:5 holds d for five frames and then prints the state; an
    /// argument with no colon throws.
    /// </summary>
    public static void Main(string[] args)
    {
        Load();
        foreach (string arg in args)
        {
            string[] part = arg.Split(':');
            Play(part[0], int.Parse(part[1]));
            Console.WriteLine($"player {player.transform.position} score {score.text}"
                + $" obstacles {Obstacles().Length} gameover {canvas.activeSelf} high {canvas.GetComponent<Text>().text} colour {playerMaterial.color}");
        }
    }

    /// <summary>
    /// The scene is built only inside Engine.Frame, so this one key-less frame builds it and sends
    /// its Start messages before the fields above are read.
    /// </summary>
    public static void Load()
    {
        SceneManager.Register("Game", Build);
        SceneManager.LoadScene("Game");
        Play("", 1);
    }

    /// <summary>
    /// Input.held keeps these keys after the call returns, until the next Play replaces them.
    /// </summary>
    public static void Play(string keys, int frames)
    {
        Input.held = keys;
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
        }
    }

    public static GameObject[] Obstacles() => GameObject.FindGameObjectsWithTag("Obstacle");

    /// <summary>
    /// The string becomes the object's tag, and physics treats the box as centred on its position
    /// with its scale as size.
    /// </summary>
    static GameObject Box(string tag, Vector3 position, Vector3 scale)
    {
        var box = new GameObject(tag);
        box.transform.position = position;
        box.transform.localScale = scale;
        box.AddComponent<Collider>();
        return box;
    }

    static void Build()
    {
        // The floor is 20 wide, with its top face at y 0, and it spans z from -10 to 3990.
        Box("Untagged", new(0, -0.5f, 1990), new(20, 1, 4000));

        // Centred at y 0.5, the unit box's bottom meets the floor's top at 0, so it touches the
        // floor and does not fall.
        player = Box("Player", new(0, 0.5f, 0), new(1, 1, 1));
        var body = player.AddComponent<Rigidbody>();
        body.drag = 5;
        var movement = player.AddComponent<PlayerMovement>();
        movement.rb = body;
        movement.enabled = false;

        var camera = new GameObject("MainCamera");
        camera.AddComponent<Camera>().backgroundColor = RenderSettings.fogColor = startColors[3];
        var follow = camera.AddComponent<CameraFollow>();
        follow.playerPosition = player.transform;
        follow.offset = new(0, 2, -6);

        var spawner = new GameObject("Spawner").AddComponent<Spawner>();
        spawner.enabled = false;
        spawner.offset = new(0, 0, 60);
        // There are ten prefabs, prefab i being 1 + i wide, kept inactive so neither Obstacles()
        // nor physics sees them.
        spawner.obstacles = Enumerable.Range(0, 10).Select(i => Box("Obstacle", default, new(1 + i, 2, 1))).ToArray();
        Array.ForEach(spawner.obstacles, o => o.SetActive(false));

        var cleaner = Box("Untagged", default, new(100, 50, 5));
        // As a trigger it never holds a body up, and its contacts arrive as OnTriggerEnter.
        cleaner.GetComponent<Collider>().isTrigger = true;
        cleaner.AddComponent<MapCleaner>().offset = new(0, 0, -10);

        score = new GameObject("Score").AddComponent<Text>();
        score.text = "0";

        var manager = new GameObject();
        var scoring = manager.AddComponent<ScoreManagement>();
        scoring.score = score;
        scoring.obstacleMaterial = obstacleMaterial;
        scoring.playerMaterial = playerMaterial;
        scoring.mapMaterial = mapMaterial;
        scoring.colors = lateColors;

        // After the manager, so that Replay's colours are the last set before a reload.
        canvas = new GameObject("HighScore");
        canvas.SetActive(false);
        canvas.AddComponent<Text>();
        var replay = canvas.AddComponent<Replay>();
        replay.replayDelay = 1;
        replay.obstacleMaterial = obstacleMaterial;
        replay.playerMaterial = playerMaterial;
        replay.mapMaterial = mapMaterial;
        // The range takes only the three material colours and leaves out the background colour at
        // index 3.
        replay.colors = startColors[..3];

        manager.AddComponent<GameManager>().canvas = canvas;
        player.AddComponent<ObstacleCollision>().canvas = canvas;

        startScreen = new GameObject();
        startScreen.AddComponent<StartGame>();
    }
}
