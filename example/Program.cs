// The host's part, which the engine and the level's scene would play: it lays out a level with the
// scripts of src/ on the stand-in for the engine (stubs/UnityEngine) and runs frames from typed input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Two lanes along +Z: the player's at x 0 and the AI's at x 6, each runner with a dummy beside it
/// (x 1.5 and 4.5, z -1) whose balls wait 1.85 above it. Ahead on each lane: a door at z 8, its target
/// at z 12 ahead of the dummy, a road from z 15 to 25 with its target at z 20 nearer the middle (targets
/// high, over the waiting balls), and the finish at z 32.
/// </summary>
public class Level
{
    /// <summary>
    /// Set by the builder that Load hands to SceneManager, so it holds the newest layout, including
    /// one a script asks for during a step.
    /// </summary>
    public static Level Current;
    public readonly GameObject Player, AI, PlayerDummy, AIDummy, BallPrefab, AIBallPrefab;
    public readonly openTheDoos PlayerDoor, AIDoor;
    public readonly GameObject PlayerDoorTarget, AIDoorTarget, PlayerRoadTarget, AIRoadTarget;
    public readonly CMakeRoadFaster PlayerRoad, AIRoad;
    public readonly CFinishLine Finish;

    public static void Load(int index)
    {
        // The builder ignores the index it gets, so every build index lays out this same level;
        // only GetActiveScene().buildIndex tells them apart.
        SceneManager.builder = built => Current = new Level();
        // LoadScene only records the index, so calling LoadPending at once clears the old objects
        // and builds the level now, and Current is set when Load returns.
        SceneManager.LoadScene(index);
        SceneManager.LoadPending();
    }

    /// <summary>One frame, then the doors' animation: a door whose Animator has OpenDoor set leaves its lane.</summary>
    public static void Step()
    {
        PlayerLoop.Step();
        foreach (openTheDoos door in new[] { Current.PlayerDoor, Current.AIDoor })
        {
            Animator animator = door.GetComponent<Animator>();
            Vector3 at = door.transform.position;
            // Door and runner boxes are both 2 high, so at y 10 the doubled gap of 18 exceeds
            // their summed heights of 4 and they never overlap. A CloseDoor that is set keeps the
            // door down even while OpenDoor stays set.
            door.transform.position = new Vector3(at.x, animator.GetBool("OpenDoor") && !animator.GetBool("CloseDoor") ? 10 : 1, at.z);
        }
    }

    private Level()
    {
        // Assets stay out of the loop's objects, so the marker and the two balls never play
        // themselves; only their Instantiate copies do, and those copies carry the field values
        // set here.
        GameObject marker = Asset("Marker", "Untagged");
        marker.AddComponent<Top>();
        BallPrefab = Asset("Ball", "Ball");
        BallPrefab.AddComponent<Top>();
        Set(BallPrefab.AddComponent<Throw>(), ("AimTracker", marker.GetComponent<Top>()));
        AIBallPrefab = Asset("AIBall", "AIBall");
        AIBallPrefab.AddComponent<CAIThrow>();
        foreach (GameObject ball in new[] { BallPrefab, AIBallPrefab })
        {
            ball.AddComponent<Rigidbody>().useGravity = false;
            Box(ball, new Vector3(0.4f, 0.4f, 0.4f), false);
        }

        Player = Runner<CPlayerCollider>("Player", 0);
        AI = Runner<CAICollider>("AI", 6);
        PlayerDummy = Place("PlayerDummy", new Vector3(1.5f, 0, -1));
        AIDummy = Place("AIDummy", new Vector3(4.5f, 0, -1));
        (PlayerDoor, PlayerDoorTarget, PlayerRoad, PlayerRoadTarget) = Lane<TargetCollision, CTargetCollisionForRoad>(Player, PlayerDummy);
        (AIDoor, AIDoorTarget, AIRoad, AIRoadTarget) = Lane<CAITargetCollision, CTargetCollisionForRoadForAI>(AI, AIDummy);
        Set(PlayerDummy.AddComponent<Spawner>(), ("Ball", BallPrefab.GetComponent<Top>()), ("dummy", PlayerDummy));
        Set(AIDummy.AddComponent<CAISpawner>(), ("Ball", AIBallPrefab), ("dummy", AIDummy), ("Player", Player),
            ("ObstaclesForPlayer", new List<GameObject> { PlayerDoorTarget, PlayerRoadTarget }),
            ("ObstaclesForAI", new List<GameObject> { AIDoorTarget, AIRoadTarget }));

        GameObject finish = Place("Finish", new Vector3(3, 1, 32));
        Box(finish, new Vector3(10, 2, 0.5f), true);
        finish.AddComponent<AudioSource>();
        Finish = Set(finish.AddComponent<CFinishLine>(), ("SuccsesPartical", finish.AddComponent<ParticleSystem>()), ("succ", new AudioClip()),
            ("Player", Player.GetComponent<Running>()), ("AI", AI.GetComponent<Running>()));
        Place("Cursor", new Vector3()).AddComponent<CursorChanger>().cursor = new Texture2D();
    }

    /// <summary>
    /// A runner's gravity-free Rigidbody is what lets its box meet the door, road and finish, which
    /// have none.
    /// </summary>
    private static GameObject Runner<TCollider>(string tag, float x) where TCollider : MonoBehaviour, new()
    {
        GameObject runner = Place(tag, new Vector3(x, 1, 0));
        runner.tag = tag;
        runner.AddComponent<Running>();
        runner.AddComponent<Rigidbody>().useGravity = false;
        Box(runner, new Vector3(1, 2, 1), false);
        runner.AddComponent<TCollider>();
        // The Model child keeps the runner's world position, moves with it, and holds the Animator
        // that GetComponentInChildren finds on the runner.
        Place("Model", runner.transform.position).AddComponent<Animator>().transform.SetParent(runner.transform);
        return runner;
    }

    private static (openTheDoos, GameObject, CMakeRoadFaster, GameObject) Lane<TDoorTarget, TRoadTarget>(GameObject runner, GameObject dummy)
        where TDoorTarget : MonoBehaviour, new() where TRoadTarget : MonoBehaviour, new()
    {
        // x is the lane and side the dummy's x: 0 and 1.5 for the player, 6 and 4.5 for the AI.
        float x = runner.transform.position.x, side = dummy.transform.position.x;
        // The dummy needs a Running of its own for the road script to reach through its Ball
        // field.
        dummy.AddComponent<Running>();
        GameObject door = Place("Door", new Vector3(x, 1, 8));
        door.tag = "Obstacle";
        // A runner 1 deep overlaps this 0.5-deep trigger while their centres are under 0.75 apart,
        // so from z 7.25 on.
        Box(door, new Vector3(2, 2, 0.5f), true);
        openTheDoos opener = Set(door.AddComponent<openTheDoos>(), ("MyAnimator", door.AddComponent<Animator>()));
        GameObject doorTarget = Place("DoorTarget", new Vector3(side, 2.6f, 12));
        // With no Rigidbody on either target, only a ball can set off their messages; runners and
        // doors never do.
        Box(doorTarget, new Vector3(1, 1, 1), false);
        Set(doorTarget.AddComponent<TDoorTarget>(), ("open", opener));
        GameObject road = Place("Road", new Vector3(x, 0, 20));
        Box(road, new Vector3(2, 0.6f, 10), true);
        road.AddComponent<MeshRenderer>();
        CMakeRoadFaster faster = Set(road.AddComponent<CMakeRoadFaster>(), ("Pl", runner.GetComponent<Running>()),
            ("Ball", dummy.GetComponent<Running>()), ("Player", runner));
        // Halfway between the dummy and x 3: (1.5 + 3) / 2 = 2.25 on the player's side, (4.5 + 3)
        // / 2 = 3.75 on the AI's.
        GameObject roadTarget = Place("RoadTarget", new Vector3((side + 3) / 2, 2.6f, 20));
        Box(roadTarget, new Vector3(1, 1, 1), false);
        Set(roadTarget.AddComponent<TRoadTarget>(), ("MRF", faster), ("road", road));
        return (opener, doorTarget, faster, roadTarget);
    }

    private static GameObject Asset(string name, string tag)
    {
        GameObject asset = new GameObject(name, true) { tag = tag };
        asset.AddComponent<MeshRenderer>();
        return asset;
    }

    private static GameObject Place(string name, Vector3 position)
    {
        GameObject placed = new GameObject(name);
        placed.transform.position = position;
        return placed;
    }

    private static void Box(GameObject owner, Vector3 size, bool trigger)
    {
        BoxCollider box = owner.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
    }

    /// <summary>Sets serialized fields, as the scene does.</summary>
    private static T Set<T>(T target, params (string name, object value)[] fields)
    {
        foreach (var (name, value) in fields)
        {
            // GetField looks at public and private instance fields of the runtime type; a name it
            // does not find gives null and SetValue then throws, so each name must match the
            // script's field exactly.
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }
        return target;
    }

    public string State()
    {
        string played = Finish.GetComponent<ParticleSystem>().isPlaying ? "played" : "-", cursor = Cursor.texture != null ? "set" : "-";
        // Only live markers count: the marker asset is not in objects, while its copies keep its
        // name.
        int markers = PlayerLoop.objects.Count(o => o.name == "Marker");
        return $"t={Time.time:F2} level {SceneManager.GetActiveScene().buildIndex} | {Runner(Player)} | {Runner(AI)} | markers {markers} | "
            + $"doors {Door(PlayerDoor)} {Door(AIDoor)} | roads {Colour(PlayerRoad)} {Colour(AIRoad)} | finish {played} | cursor {cursor}";
    }

    private static string Runner(GameObject runner)
    {
        Running running = runner.GetComponent<Running>();
        return $"{runner.tag} z={runner.transform.position.z:F2} {(running.enabled ? "runs" : "stopped")} Speed {running.Speed}";
    }

    private static string Door(openTheDoos door) => door.DoorIsClose ? "shut" : "open";

    private static string Colour(CMakeRoadFaster road)
    {
        Color colour = road.GetComponent<Renderer>().material.color;
        // Colours compare field by field; a material starts white, so an untouched road reads
        // plain.
        return colour.Equals(Color.green) ? "green" : colour.Equals(Color.red) ? "red" : "plain";
    }
}

public static class Program
{
    /// <summary>Reads hold X Y, release and wait S, one a line, and prints the state after each.</summary>
    public static void Main(string[] args)
    {
        // Invariant culture makes float.Parse read 0.5 and the F2 fields print a dot on any
        // machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        if (args.Length > 0)
        {
            // An optional first argument seeds the random numbers, so runs with the same seed draw
            // the same values.
            UnityEngine.Random.InitState(int.Parse(args[0]));
        }
        Level.Load(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are echoed and take no step.
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                Console.WriteLine(line);
                continue;
            }
            // wait leaves the button as it was; hold presses it, and any other word, release
            // included, lets it go.
            if (words[0] != "wait")
            {
                Input.held = words[0] == "hold";
            }
            if (words[0] == "hold")
            {
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
            }
            // wait S runs S / 0.02 steps, rounded: wait 1.5 runs 75; every other command runs one
            // step.
            int steps = words[0] == "wait" ? (int)Math.Round(float.Parse(words[1]) / Time.fixedDeltaTime) : 1;
            for (int i = 0; i < steps; i++)
            {
                Level.Step();
            }
            Console.WriteLine(Level.Current.State());
        }
    }
}
