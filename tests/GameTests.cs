// One test a feature of the game, each on a fresh road scene from the example, stepped frame by frame. The
// tests share the engine's scene, so they stay in this one class, which xunit runs one test at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests
{
    readonly RoadScene scene;
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// xunit makes a new instance for each test, so each test clears the engine's scene and builds
    /// its own. Debug.Log output, including each "… played" line from a sound, goes into log. The
    /// first Step runs every script's Start.
    /// </summary>
    public GameTests()
    {
        Engine.NewScene();
        scene = new RoadScene();
        Console.SetError(log);
        Engine.Step();
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
            Engine.Step();
    }

    /// <summary>Puts a clone of the named prefab onto the player and steps the frame in which they meet.</summary>
    void Crash(string prefab)
    {
        // Finds the object named exactly as the prefab, not one of its clones, which are named
        // with "(Clone)" added. The copy carries the prefab's tag and child body.
        GameObject vehicle = Object.Instantiate(Engine.objects.First(o => o.name == prefab));
        // Only the root is moved; the child collider follows because its position is worked out
        // from its parent's.
        vehicle.transform.position = scene.player.transform.position;
        Engine.Step();
    }

    /// <summary>
    /// Counts whole lines equal to the given one, so "laneSound played" is not matched by a longer
    /// line.
    /// </summary>
    int Logged(string line) => log.ToString().Split(Environment.NewLine).Count(l => l == line);

    [Fact]
    public void StartScreenWaitsForSpaceWhilePlantsSpawn()
    {
        // 100 frames are 2 seconds at 0.02 s each.
        Run(100);
        Assert.Equal("Press SPACE to start", scene.warnings.text);
        Assert.Equal("", scene.large.text);
        Assert.NotEmpty(RoadScene.With<TreeMoveController>());
        Assert.Empty(RoadScene.With<VehicleController>());
    }

    [Fact]
    public void SpaceStartsAGameWhoseVehiclesComeOnFasterAndSooner()
    {
        Engine.Step(KeyCode.Space);
        Assert.Equal("ooo", scene.warnings.text);
        Assert.Equal("0", scene.score.text);
        while (RoadScene.With<VehicleController>().Count == 0)
            Engine.Step();
        GameObject vehicle = RoadScene.With<VehicleController>()[0];
        Vector3 spawn = vehicle.transform.position;
        Assert.Equal((RoadScene.SpawnX, 1f), (spawn.x, spawn.y));
        Assert.Contains((int)spawn.z, RoadScene.Lanes);
        Assert.Equal(20.7f, scene.vehicleSpawner.speed, 3);
        Assert.Equal(0.985f, scene.vehicleSpawner.defaultTimer, 3);
        Run(2);
        // Two frames at speed 20 move the first vehicle 2 × 20 × 0.02 = 0.8 along -x, from 100 to
        // 99.2. It moves at 20 even though the spawner already reads 20.7.
        Assert.Equal(spawn.x - 2 * 20 * Time.deltaTime, vehicle.transform.position.x, 3);
        Assert.Equal(spawn.z, vehicle.transform.position.z, 3);
        Run(50);
        Assert.Equal(20.7f, RoadScene.With<VehicleController>()[1].GetComponent<VehicleController>().speed, 3);
        // A timer this low should be held at minTimer within the next 50 frames, which is one
        // second.
        scene.vehicleSpawner.defaultTimer = 0.26f;
        Run(50);
        Assert.Equal(scene.vehicleSpawner.minTimer, scene.vehicleSpawner.defaultTimer);
    }

    [Fact]
    public void ArrowsAndWSChangeLanesWithinTheRoad()
    {
        Engine.Step(KeyCode.Space);
        (KeyCode key, int lane)[] presses = { (KeyCode.UpArrow, 1), (KeyCode.W, 1), (KeyCode.DownArrow, 0), (KeyCode.S, -1), (KeyCode.DownArrow, -1), (KeyCode.W, 0) };
        foreach ((KeyCode key, int lane) in presses)
        {
            Engine.Step(key);
            Assert.Equal(lane, scene.player.lane);
            Assert.Equal(RoadScene.Lanes[lane + 1], scene.player.transform.position.z);
        }
        // Only the four presses that changed the lane play the lane sound.
        Assert.Equal(4, Logged("laneSound played"));
    }

    [Fact]
    public void SpaceInPlayScoresAndShowsTheMessageForOneSecond()
    {
        Engine.Step(KeyCode.Space);
        Crash("police");
        Engine.Step(KeyCode.Space);
        Assert.Equal("1", scene.score.text);
        Assert.Equal("game-site.example", scene.large.text);
        Assert.Equal(1, Logged("warningSound played"));
        // 45 frames are 0.9 s, so the message is still shown; 6 more make 1.02 s, and it is gone.
        Run(45);
        Assert.Equal("game-site.example", scene.large.text);
        Run(6);
        Assert.Equal("", scene.large.text);
    }

    [Fact]
    public void CrashIntoAnOrdinaryVehicleScoresOnlyInPlay()
    {
        // Before Space the game is not in play, so a crash neither scores nor plays the crash
        // sound.
        Crash("cars");
        Assert.Equal(0, scene.player.score);
        Assert.Equal(0, Logged("crashSound played"));
        Engine.Step(KeyCode.Space);
        Crash("bus");
        Assert.Equal("1", scene.score.text);
        Assert.Equal(1, Logged("crashSound played"));
    }

    [Fact]
    public void CrashIntoAServiceVehicleGivesAWarning()
    {
        Engine.Step(KeyCode.Space);
        // Each warning turns one more mark, from the right, into a red x.
        string[] marks = { "oo<color=red>x</color>", "o<color=red>xx</color>", "<color=red>xxx</color>" };
        string[] services = { "police", "fireengine", "ambulance" };
        for (int i = 0; i < 3; i++)
        {
            Crash(services[i]);
            Assert.Equal(marks[i], scene.warnings.text);
            Assert.Equal("Warnings\n" + marks[i], scene.large.text);
            Assert.Equal(i + 1, Logged("warningSound played"));
        }
        Assert.Equal("0", scene.score.text);
    }

    [Fact]
    public void FourthWarningEndsTheGameAndSpaceRestartsIt()
    {
        Engine.Step(KeyCode.Space);
        // 60 frames, 1.2 s, are enough for the spawner with its 1 s timer to put vehicles on the
        // road.
        Run(60);
        for (int i = 0; i < 4; i++)
            Crash("police");
        Assert.Equal("Game Over", scene.large.text);
        Assert.Equal("Press Space to restart", scene.warnings.text);
        int spawned = RoadScene.With<VehicleController>().Count;
        // Two seconds with no new vehicle and a crash with no score show that nothing plays after
        // the game ends.
        Run(100);
        Crash("cars");
        Assert.Equal(spawned, RoadScene.With<VehicleController>().Count);
        Assert.Equal(0, scene.player.score);

        Engine.Step(KeyCode.Space);
        Assert.Equal(("0", "ooo", "Go!"), (scene.score.text, scene.warnings.text, scene.large.text));
        VehicleSpawnController spawner = scene.vehicleSpawner;
        // The restart puts speed and timers back to the scene's setSpeed 20 and setTimer 1.
        Assert.Equal((20f, 1f, 1f), (spawner.speed, spawner.defaultTimer, spawner.timer));
        Run(60);
        Assert.True(RoadScene.With<VehicleController>().Count > spawned);
    }

    [Fact]
    public void PlantsScrollByAndTheEndRemovesWhatPasses()
    {
        // After the first frame there is one tree and one bush, in that order.
        GameObject[] plants = RoadScene.With<TreeMoveController>().ToArray();
        Assert.Equal(new[] { "tree", "bush" }, plants.Select(p => p.tag));
        float x = plants[0].transform.position.x;
        Engine.Step();
        // Plants move 20 × 0.02 = 0.4 per frame even before Space starts a game.
        Assert.Equal(x - 20 * Time.deltaTime, plants[0].transform.position.x, 3);
        Engine.Step(KeyCode.Space);
        Run(60);
        GameObject vehicle = RoadScene.With<VehicleController>()[0];
        // 300 frames are 6 s, enough at about 20 a second to carry these objects from SpawnX past
        // the End at EndX.
        Run(300);
        Assert.DoesNotContain(vehicle, Engine.objects);
        Assert.DoesNotContain(plants[0], Engine.objects);
        Assert.DoesNotContain(plants[1], Engine.objects);
        // The y test leaves out the placeholders and their bodies, which sit at y -1000.
        Assert.DoesNotContain(Engine.objects, o => o.transform.position.x < RoadScene.EndX && o.transform.position.y > -1000);
    }

    [Fact]
    public void EscapeQuits()
    {
        bool quit = false;
        Action quitting = () => quit = true;
        Application.quitting += quitting;
        Engine.Step(KeyCode.Escape);
        // The event is static and outlives this test, so the handler is removed again.
        Application.quitting -= quitting;
        Assert.True(quit);
    }
}
