// Each job of ../shared/JOBS.md, played on the example's level through the stand-in's loop and mouse.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    private Level level;

    public GameTests()
    {
        Load(0);
    }

    private void Load(int index)
    {
        // A held button or a changed width from the previous test would otherwise leak into this
        // one.
        Input.held = false;
        Screen.width = 1000;
        Level.Load(index);
        level = Level.Current;
    }

    /// <summary>
    /// Disabled before the first step, the spawner never gets Start, FixedUpdate or Update from the
    /// loop, so no AI ball appears.
    /// </summary>
    private void NoAI() => level.AIDummy.GetComponent<CAISpawner>().enabled = false;

    private static void Wait(float seconds)
    {
        // Rounded to whole steps: 0.2 s is 10, 4.9 s is 245.
        for (int i = 0; i < Math.Round(seconds / Time.fixedDeltaTime); i++)
        {
            Level.Step();
        }
    }

    private static void Mouse(bool held, float x = 0, float y = 0)
    {
        // BeginStep reads the button at the start of the step, so a release shows in
        // GetMouseButtonUp on the first step after a held one.
        Input.held = held;
        Input.mousePosition = new Vector3(x, y, 0);
        Level.Step();
    }

    private static void Throw(float x, float y)
    {
        // Two held steps, since the aim test expects markers only after the second, then one
        // release step.
        Mouse(true, x, y);
        Mouse(true, x, y);
        Mouse(false);
    }

    /// <summary>A ball of the given tag runs into the target from just behind it.</summary>
    private static void Hit(GameObject target, string tag)
    {
        GameObject ball = new GameObject("TestBall") { tag = tag };
        // Starting 1.5 behind and moving 0.2 a step, the ball overlaps a 1-deep box from the fifth
        // step, when its centre is 0.5 away, under the 0.7 of the half sizes.
        ball.transform.position = target.transform.position - new Vector3(0, 0, 1.5f);
        Rigidbody body = ball.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.velocity = new Vector3(0, 0, 10);
        ball.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.4f);
        Wait(0.2f);
        // Destroy with no delay falls due on the next step, which removes the ball at its end.
        UnityEngine.Object.Destroy(ball);
        Level.Step();
    }

    /// <summary>
    /// Prefabs are assets outside objects, so only balls in play count.
    /// </summary>
    private static List<GameObject> Tagged(string tag) => PlayerLoop.objects.Where(o => o.tag == tag).ToList();

    private static List<GameObject> Markers() => PlayerLoop.objects.Where(o => o.name == "Marker").ToList();

    private static void Near(float expected, float actual) => Assert.InRange(actual, expected - 0.05f, expected + 0.05f);

    [Fact]
    public void RunningMovesByItsSpeedAndStandsWhileDisabled()
    {
        Running runner = new GameObject("Runner").AddComponent<Running>();
        // In one second a runner covers 1.5 + Speed: 1.5 at 0, 2.5 at 1, 0.5 at -1.
        foreach (var (speed, distance) in new[] { (0, 1.5f), (1, 2.5f), (-1, 0.5f) })
        {
            float from = runner.transform.position.z;
            runner.Speed = speed;
            Wait(1);
            Near(distance, runner.transform.position.z - from);
        }
        runner.enabled = false;
        float stood = runner.transform.position.z;
        Wait(1);
        Assert.Equal(stood, runner.transform.position.z);
    }

    [Fact]
    public void HoldingAimsAlongTheArcAndReleasingThrowsThenANewBallComes()
    {
        NoAI();
        Screen.width = 1200;
        // Five steps first, so that a ball is waiting when the aim starts.
        Wait(0.1f);
        Mouse(true, 700, 1010);
        Mouse(true, 700, 1010);
        Assert.Equal(8, Markers().Count);
        Vector3 ball = Tagged("Ball").Single().transform.position, last = Markers()[7].transform.position;
        // 8 Euler steps of 0.2 s from the velocity (10, 1, 5) under gravity (0, -1, 0).
        Near(ball.x + 16, last.x);
        Near(ball.y + 1.6f - 1.12f, last.y);
        // Moving the mouse clears the markers for one step; the next held step draws them again.
        Mouse(true, 720, 1010);
        Assert.Empty(Markers());
        Mouse(true, 720, 1010);
        Assert.Equal(8, Markers().Count);
        Mouse(false);
        Assert.Empty(Markers());
        // A thrown ball is aimed and thrown no more.
        Mouse(true, 900, 1010);
        Mouse(false);
        Vector3 velocity = Tagged("Ball").Single().GetComponent<Rigidbody>().velocity;
        Near(12, velocity.x);
        Near(1, velocity.y);
        Near(5, velocity.z);
        // 1.94 s is 97 steps, so the next ball comes on the 98th step after the release, while the
        // thrown one is still in play.
        Wait(1.94f);
        Assert.Single(Tagged("Ball"));
        Level.Step();
        Assert.Equal(2, Tagged("Ball").Count);
    }

    [Fact]
    public void AThrowAtTheDoorTargetOpensTheDoorThatPushedTheRunnerBack()
    {
        NoAI();
        Wait(4.9f);
        // By 4.9 s the runner has covered 7.35 at 1.5 a second, met the door at z 7.25 and been
        // set 5 back: 7.35 - 5 = 2.35.
        Near(1.5f * 4.9f - 5, level.Player.transform.position.z);
        Near(1.5f * 4.9f - 5, level.AI.transform.position.z);
        Throw(500, 1014);
        Wait(1);
        Assert.True(level.PlayerDoor.GetComponent<Animator>().GetBool("OpenDoor"));
        Wait(4);
        Assert.True(level.Player.transform.position.z > 9);
    }

    [Fact]
    public void EachDoorTargetOpensOnlyForItsOwnSidesBallAndCloserShutsIt()
    {
        NoAI();
        // The other side's ball first, which opens neither door.
        Hit(level.PlayerDoorTarget, "AIBall");
        Hit(level.AIDoorTarget, "Ball");
        Assert.True(level.PlayerDoor.DoorIsClose && level.AIDoor.DoorIsClose);
        Hit(level.AIDoorTarget, "AIBall");
        Assert.True(level.AIDoor.GetComponent<Animator>().GetBool("OpenDoor"));
        level.AIDoor.Closer();
        Assert.True(level.AIDoor.DoorIsClose);
        Assert.True(level.AIDoor.GetComponent<Animator>().GetBool("CloseDoor"));
    }

    [Fact]
    public void ARoadTargetMakesTheRoadFastOrSlowForTheRunnerOnIt()
    {
        NoAI();
        Running player = level.Player.GetComponent<Running>(), dummy = level.PlayerDummy.GetComponent<Running>();
        Animator animator = level.Player.GetComponentInChildren<Animator>();
        // The door is opened first so the player can reach the road.
        Hit(level.PlayerDoorTarget, "Ball");
        Hit(level.PlayerRoadTarget, "AIBall");
        // At 1.5 a second from z 0 the player passes the road's near end, z 15, after 10 s.
        Wait(10.5f);
        Assert.Equal(Color.red, level.PlayerRoad.GetComponent<Renderer>().material.color);
        Assert.Equal((-1, 0.5f), (player.Speed, animator.speed));
        Hit(level.PlayerRoadTarget, "Ball");
        Assert.Equal(Color.green, level.PlayerRoad.GetComponent<Renderer>().material.color);
        Assert.Equal((1, 1, 2f), (player.Speed, dummy.Speed, animator.speed));
        // Five seconds later the fast road's effect has worn off.
        Wait(5);
        Assert.Equal((0, 0, 1f), (player.Speed, dummy.Speed, animator.speed));
        // The AI lane's target works the other way round.
        Hit(level.AIRoadTarget, "Ball");
        Assert.Equal(Color.red, level.AIRoad.GetComponent<Renderer>().material.color);
        Hit(level.AIRoadTarget, "AIBall");
        Assert.True(level.AIRoad.IsPlayerSuccThrow);
    }

    [Fact]
    public void TheAISpawnsABallAtStartAndEveryThreeSeconds()
    {
        Level.Step();
        Assert.Single(Tagged("AIBall"));
        Wait(3);
        Assert.Equal(2, Tagged("AIBall").Count);
        Wait(3.1f);
        Assert.Equal(3, Tagged("AIBall").Count);
    }

    /// <summary>Aims: 0 the player, 1 the player's door target, 2 the AI's road target (its door target behind).</summary>
    [Theory]
    [InlineData(10, 0)]
    [InlineData(1, 1)]
    [InlineData(0, 2)]
    public void TheAIBallThrowsAtThePlayerOrTheFirstTargetAhead(int seed, int aim)
    {
        UnityEngine.Random.InitState(seed);
        // z 12 - 20 = -8 puts the AI's door target behind the dummy at z -1.
        level.AIDoorTarget.transform.Translate(0, 0, -20);
        Vector3 from = level.AIDummy.transform.position + new Vector3(0, 1.849307f, 0.4112177f);
        Vector3 expected = new[] { level.Player, level.PlayerDoorTarget, level.AIRoadTarget }[aim].transform.position - from;
        // The expected velocity is the target's position minus the ball's start, with no height
        // change when the player is the aim.
        expected.y = aim == 0 ? 0 : expected.y;
        Level.Step();
        Level.Step();
        Vector3 velocity = Tagged("AIBall").Single().GetComponent<Rigidbody>().velocity;
        Near(expected.x, velocity.x);
        Near(expected.y, velocity.y);
        Near(expected.z, velocity.z);
    }

    [Fact]
    public void ABallOfTheOtherSideStopsARunnerForFiveSecondsAndItsOwnDoesNot()
    {
        Wait(0.5f);
        // The player's throw reaches the AI runner, which is stopped 0.2 s later.
        Throw(900, 1000);
        Wait(0.2f);
        Assert.False(level.AI.GetComponent<Running>().enabled);
        NoAI();
        Running player = level.Player.GetComponent<Running>();
        Hit(level.Player, "Ball");
        Assert.True(player.enabled);
        Hit(level.Player, "AIBall");
        // Contact comes on Hit's fifth step and 6 more follow, so after 4.6 s 4.72 s have passed
        // and the player is still stopped; 0.4 s more makes 5.12 and it runs again.
        Wait(4.6f);
        Assert.False(player.enabled);
        Wait(0.4f);
        Assert.True(player.enabled);
    }

    [Theory]
    [InlineData(2, "Player", 0)]
    [InlineData(1, "AI", 1)]
    public void TheFirstRunnerOverTheLineEndsTheLevel(int index, string winner, int next)
    {
        Load(index);
        NoAI();
        ParticleSystem particles = level.Finish.GetComponent<ParticleSystem>();
        // A ball crossing the line does not end the level.
        Hit(level.Finish.gameObject, "Ball");
        Assert.False(particles.isPlaying);
        GameObject first = winner == "AI" ? level.AI : level.Player;
        // Hit has moved the runner about 0.33, so this leaves it 0.67 short of z 32, within the
        // 0.75 at which the boxes overlap.
        first.transform.Translate(0, 0, 31);
        Wait(0.5f);
        Assert.True(particles.isPlaying);
        Assert.NotNull(level.Finish.GetComponent<AudioSource>().playedOneShot);
        Assert.False(level.Player.GetComponent<Running>().enabled || level.AI.GetComponent<Running>().enabled);
        Level old = level;
        Wait(2);
        Assert.NotSame(old, Level.Current);
        // The player winning level 2 leads to index 0; the AI winning level 1 leads to index 1.
        Assert.Equal(next, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TheCursorBecomesTheLevelsTextureAtItsTopLeft()
    {
        Level.Step();
        // Cursor.texture is static and kept from earlier tests, so the check is for this level's
        // own texture object.
        Assert.Same(PlayerLoop.objects.Select(o => o.GetComponent<CursorChanger>()).Single(c => c != null).cursor, Cursor.texture);
        Assert.Equal(new Vector2(0, 0), Cursor.hotspot);
    }
}
