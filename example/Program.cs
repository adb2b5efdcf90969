// The start: does the part of the Unity editor's scene and of the players' controllers. It builds
// the scene from the game's classes on the engine's stand-in, then reads lines of input,
// "FRAMES [NAME[=VALUE] ...]", and after each prints what the players would see.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Counts every frame stepped since the start, across all input lines; Play advances it once
    /// per frame and the printed line reports it.
    /// </summary>
    static int frame;

    public static void Main()
    {
        // Runs before anything is built, because LoadScene kills every GameObject that exists; it
        // also sets activeScene to "Game", the value the loop below compares against.
        SceneManager.LoadScene("Game");
        PlayerControl submarine = Submarine();
        // The cast holds only because Submarine puts the Hook first in parts.
        Transform claw = ((Hook)submarine.parts[0]).ClawObject.transform;
        // The claw starts at world (0, -1): the hook sits at (0, -0.5) turned 180 degrees, so the
        // claw's local (0, 0.5) turns to (0, -0.5). The pearl is 1.5 below it.
        Place(Collectible(PlayerControl.Player.ONE, 10), 0, -2.5f);
        Place(Obstacle(), 3.7f, -0.5f);
        WorldSpawner world = World();
        TrackMultiple camera = TrackingCamera(submarine.transform);
        Text clock = Clock(20);
        // Runs until input ends, when ReadLine gives null.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Play(line);
            // Play stops stepping as soon as the scene changes. Any scene other than "Game" ends
            // the program after one last line.
            if (SceneManager.activeScene != "Game")
            {
                Console.WriteLine($"frame {frame}: the round is over; scene {SceneManager.activeScene}");
                return;
            }
            // The submarine counts as hooked while it carries a SpringJoint2D. GetComponent gives
            // null when there is none, and the implicit bool turns that into false.
            string hooked = submarine.GetComponent<SpringJoint2D>() ? "hooked at" : "at";
            // The casts to Vector2 drop z, and Vector2 prints each axis to two decimals.
            Console.WriteLine($"frame {frame}: submarine {(Vector2)submarine.transform.position} claw {hooked} {(Vector2)claw.position}"
                + $" points {string.Join("/", Singleton<SessionInfo>.instance.points)} camera {(Vector2)camera.transform.position}"
                + $" size {camera.GetComponent<Camera>().orthographicSize:F2} clock {clock.text} sectors {world.transform.childCount}");
        }
    }

    /// <summary>Holds the named buttons, or sets the named axes, for that many frames of 1/60 s.</summary>
    public static void Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Both are cleared for every line, so a button or axis lasts only for that line's frames;
        // anything not named is released or back at 0.
        Input.buttons.Clear();
        Input.axes.Clear();
        // Each word after the count is a held button or NAME=VALUE for an axis. For example, "30
        // Fire1 Horizontal2=-1" holds Fire1 and sets Horizontal2 to -1 for 30 frames. The
        // invariant culture lets "0.5" parse under any locale.
        foreach (string[] pair in words.Skip(1).Select(word => word.Split('=')))
            if (pair.Length == 1)
                Input.buttons.Add(pair[0]);
            else
                Input.axes[pair[0]] = float.Parse(pair[1], CultureInfo.InvariantCulture);
        string scene = SceneManager.activeScene;
        // The scene check stops the run early, so frames left over after a scene change are never
        // stepped.
        for (int n = int.Parse(words[0]); n > 0 && SceneManager.activeScene == scene; n--, frame++)
            Host.Step(1 / 60f);
    }

    /// <summary>SessionInfo and the submarine: a Hook for player 1 below it, a Propeller for player 2 behind it.</summary>
    public static PlayerControl Submarine()
    {
        // SessionInfo.instance is set only when the host first wakes this object, on the first
        // Step.
        new GameObject { name = "Session" }.AddComponent<SessionInfo>();
        var submarine = new GameObject { name = "Submarine" };
        var body = submarine.AddComponent<Rigidbody2D>();
        // Freezing rotation alone still lets physics move the body.
        body.constraints = RigidbodyConstraints2D.FreezeRotation;
        var control = submarine.AddComponent<PlayerControl>();
        // One colour for each Player value.
        control.playerColors = new[] { Color.red, Color.yellow, Color.white };

        // Half a unit below the centre. The 180-degree turn makes the hook's up point downward.
        var hook = Child(submarine, "Hook", 0, -0.5f).AddComponent<Hook>();
        hook.transform.localEulerAngles = new Vector3(0, 0, 180);
        Sprite(Child(hook.gameObject, "Hook body", 0, 0));
        hook.ClawObject = Child(hook.gameObject, "Claw", 0, 0.5f);
        hook.ClawObject.AddComponent<Rigidbody2D>();
        // With the pearl's radius of 0.3, the claw and a pearl touch once their centres are less
        // than 0.6 apart.
        hook.ClawObject.AddComponent<Collider2D>().radius = 0.3f;
        // Collectible reaches the hook through this field when the claw touches it.
        hook.ClawObject.AddComponent<HookClaw>().parent = hook;
        hook.LeftClawPart = Sprite(Child(hook.ClawObject, "Left claw", -0.2f, 0)).transform;
        hook.RightClawPart = Sprite(Child(hook.ClawObject, "Right claw", 0.2f, 0)).transform;
        hook.ExtensionCurve = AnimationCurve.Linear(0, 0, 1, 1);
        hook.ExtendSpeed = 4;
        hook.RetractSpeed = 6;
        hook.MaxExtension = 3;
        hook.ClawOpenAngle = 30;
        hook.SpringFrequency = 0.25f;
        hook.SpringUnhookDistance = 1;
        hook.GrapplingFX = hook.gameObject.AddComponent<AudioSource>();

        // One unit behind the centre. The 90-degree turn makes the propeller's up point left,
        // since (0, 1) turned 90 degrees is (-1, 0).
        var propeller = Child(submarine, "Propeller", -1, 0).AddComponent<Propeller>();
        propeller.transform.localEulerAngles = new Vector3(0, 0, 90);
        propeller.spriteRenderer = Sprite(propeller.gameObject);
        propeller.TurningSprites.AddRange(new[] { new Sprite(), new Sprite(), new Sprite() });
        propeller.IdleSprite = new Sprite();
        propeller.BubbleParticleSystem = propeller.gameObject.AddComponent<ParticleSystem>();
        propeller.BubbleParticleSystem.emissionRate = 10;
        propeller.PropellerSound = propeller.gameObject.AddComponent<AudioSource>();
        propeller.Acceleration = 3;

        // The order decides the players: PlayerControl.Start gives index 0 Player.ONE (Fire1,
        // Horizontal1, Vertical1), so the hook belongs to player 1 and the propeller to player 2.
        control.parts = new SubmarinePart[] { hook, propeller };
        foreach (SubmarinePart part in control.parts)
        {
            part.SubmarineRigidbody = body;
            part.TurnSpeed = 5;
        }
        return control;
    }

    /// <summary>The obstacle prefab, on the Obstacle layer.</summary>
    public static GameObject Obstacle()
    {
        // The same name always gives the same layer number.
        var obstacle = new GameObject { name = "Rock", layer = LayerMask.NameToLayer("Obstacle") };
        obstacle.AddComponent<Collider2D>();
        return Prefab(obstacle);
    }

    public static GameObject Collectible(PlayerControl.Player player, int points)
    {
        var collectible = new GameObject { name = "Pearl" };
        collectible.AddComponent<Rigidbody2D>();
        collectible.AddComponent<Collider2D>().radius = 0.3f;
        var scoring = collectible.AddComponent<Collectible>();
        scoring.pointValue = points;
        scoring.affiliation = new[] { player };
        return Prefab(collectible);
    }

    /// <summary>A WorldSpawner above the submarine's path, with clouds of pearls for players 2 and 3.</summary>
    public static WorldSpawner World()
    {
        var world = new GameObject { name = "World" }.AddComponent<WorldSpawner>();
        world.transform.position = new Vector3(0, 8, 0);
        world.sectorDimensions = new Vector2(5, 6);
        world.activeSectorMaxDistance = 1;
        world.deleteSectorsAtDistance = 2;
        world.obstacleCount = 2;
        world.cloudCount = 2;
        world.obstacles = new[] { Obstacle() };
        // Each cloud prefab holds 3 pearls worth 5 points, one cloud for player TWO and one for
        // player THREE. The pearl prefab is not a child of the cloud, so an instantiated cloud
        // still points at the same inactive pearl prefab.
        world.clouds = new[] { PlayerControl.Player.TWO, PlayerControl.Player.THREE }.Select(player =>
        {
            var cloud = new GameObject { name = "Cloud" }.AddComponent<CollectibleCloud>();
            cloud.collectible = Collectible(player, 5);
            cloud.count = 3;
            return Prefab(cloud.gameObject);
        }).ToArray();
        world.background = Prefab(new GameObject { name = "Background" });
        return world;
    }

    public static TrackMultiple TrackingCamera(Transform target)
    {
        var camera = new GameObject { name = "Camera" };
        // Pulled back to z = -10; only x and y are printed.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        var track = camera.AddComponent<TrackMultiple>();
        track.toTrack.Add(target);
        track.mininumY = -3;
        track.maximumY = 3;
        return track;
    }

    public static Text Clock(int seconds)
    {
        var clock = new GameObject { name = "Clock" };
        var text = clock.AddComponent<Text>();
        // TimeLimit shares the object with the Text, and the loop prints that text as the clock.
        var limit = clock.AddComponent<TimeLimit>();
        limit.secondsPerRound = seconds;
        limit.endSceneName = "End";
        return text;
    }

    /// <summary>
    /// A null parent puts the clone at the root. Instantiate makes the clone active even though the
    /// prefab is inactive.
    /// </summary>
    public static GameObject Place(GameObject prefab, float x, float y) =>
        UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity, null);

    /// <summary>Gives it a blank sprite and keeps it inactive, as a prefab is.</summary>
    static GameObject Prefab(GameObject prefab)
    {
        Sprite(prefab);
        // While inactive, the prefab gets no messages and takes part in no contacts, because the
        // host steps only objects that are active in the hierarchy.
        prefab.SetActive(false);
        return prefab;
    }

    static SpriteRenderer Sprite(GameObject holder)
    {
        var renderer = holder.AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite();
        return renderer;
    }

    static GameObject Child(GameObject parent, string name, float x, float y)
    {
        var child = new GameObject { name = name };
        // worldPositionStays is false, so the position set next is relative to the parent.
        child.transform.SetParent(parent.transform, false);
        child.transform.localPosition = new Vector3(x, y, 0);
        return child;
    }
}
