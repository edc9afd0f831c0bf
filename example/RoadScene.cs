// The road scene, laid out in code as a Unity scene would hold it: the real scripts with their inspector
// values, and blank placeholder prefabs kept where nothing meets them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every GameObject made in the constructor joins Engine.objects at once, so building a RoadScene
/// fills the engine's current scene; call Engine.NewScene first to start from an empty one, as the
/// tests do.
/// </summary>
public class RoadScene
{
    /// <summary>
    /// The z of each lane, in index order; the tests find the player's lane n at Lanes[n + 1], so
    /// lanes -1, 0 and 1 sit at z -4, 0 and 4.
    /// </summary>
    public static readonly int[] Lanes = { -4, 0, 4 };
    /// <summary>
    /// Spawned things move along -x from SpawnX towards the End trigger at EndX, 120 units apart.
    /// </summary>
    public const float SpawnX = 100, EndX = -20;
    public readonly PlayerController player;
    public readonly VehicleSpawnController vehicleSpawner;
    public readonly Text score, warnings, large;

    public RoadScene()
    {
        vehicleSpawner = new GameObject("VehicleSpawner").AddComponent<VehicleSpawnController>();
        // One spawn point per lane, each at x 100 and y 1.
        Set(vehicleSpawner, "spawns", Lanes.Select(z => new Vector3(SpawnX, 1, z)).ToArray());
        foreach (string group in new[] { "cars", "sportsCars", "pickupTruck", "truck", "truckCab", "bus", "van" })
            Set(vehicleSpawner, group, new[] { Prefab(group, "vehicles") });
        // The same three objects go to the spawner and to player.importantVehicles. police is set
        // as an array and the other two as single objects, because each value must match its
        // field's type or SetValue throws.
        GameObject[] important = { Prefab("police", "vehicles"), Prefab("fireengine", "vehicles"), Prefab("ambulance", "vehicles") };
        Set(vehicleSpawner, "police", new[] { important[0] });
        Set(vehicleSpawner, "fireengine", important[1]);
        Set(vehicleSpawner, "ambulance", important[2]);
        vehicleSpawner.setTimer = 1;
        vehicleSpawner.setSpeed = 20;

        var plantSpawner = new GameObject("PlantSpawner").AddComponent<TreeSpawnController>();
        Set(plantSpawner, "trees", new[] { Prefab("tree1"), Prefab("tree2"), Prefab("tree3") });
        Set(plantSpawner, "bushes", new[] { Prefab("bush1"), Prefab("bush2"), Prefab("bush3") });
        Set(plantSpawner, "spawnTrees", new Vector3(SpawnX, 1, 10));
        Set(plantSpawner, "spawnBushes", new Vector3(SpawnX, 1, -10));
        Set(plantSpawner, "vehicleSpawnController", vehicleSpawner);

        var playerObject = new GameObject("Player");
        // The player's collider sits on a child, like the prefabs', so the same lookups work on
        // both.
        Body(playerObject).gameObject.AddComponent<playerCollisionControl>();
        playerObject.transform.position = new Vector3(0, 1, Lanes[1]);
        player = playerObject.AddComponent<PlayerController>();
        Set(player, "laneZPosition", Lanes);
        player.importantVehicles = important;
        // Each Text is kept in a field as it is set, so Screen and the tests read the very objects
        // the player writes to.
        Set(player, "scoreText", score = new GameObject("Score").AddComponent<Text>());
        Set(player, "warningText", warnings = new GameObject("Warnings").AddComponent<Text>());
        Set(player, "largeText", large = new GameObject("LargeText").AddComponent<Text>());
        Set(player, "vehicleSpawnController", vehicleSpawner);
        player.crashSound = new GameObject("crashSound").AddComponent<AudioSource>();
        player.laneSound = new GameObject("laneSound").AddComponent<AudioSource>();
        player.warningSound = new GameObject("warningSound").AddComponent<AudioSource>();

        var end = new GameObject("End");
        end.transform.position = new Vector3(EndX, 1, 0);
        var trigger = end.AddComponent<Collider>();
        trigger.isTrigger = true;
        // The box spans x -21 to -19, y -4 to 6 and z -20 to 20, so it covers all three lanes and
        // the plant rows at z 10 and -10.
        trigger.size = new Vector3(2, 10, 40);
        end.AddComponent<EndCollision>();
    }

    /// <summary>A blank placeholder: a root with its collider on a child, as EndCollision and playerCollisionControl read it.</summary>
    static GameObject Prefab(string name, string tag = "Untagged")
    {
        var prefab = new GameObject(name) { tag = tag };
        Body(prefab);
        // At y -1000 a placeholder's body is far outside every box's y reach, so it never touches
        // the player or the End. The tests leave out objects at this height.
        prefab.transform.position = new Vector3(0, -1000, 0);
        return prefab;
    }

    static Collider Body(GameObject owner)
    {
        var body = new GameObject(owner.name + "Body").AddComponent<Collider>();
        // The body is parented with a zero local position, so it sits at its owner's position and
        // follows it when the owner moves.
        body.transform.parent = owner.transform;
        return body;
    }

    /// <summary>Sets a private [SerializeField] field, as Unity's scene loader does.</summary>
    static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);

    /// <summary>The objects in the scene with a T: spawned vehicles and plants move, the prefabs don't.</summary>
    public static List<GameObject> With<T>() => Engine.objects.Where(o => o.GetComponent<T>() != null).ToList();

    /// <summary>
    /// Coordinates use the format 0.#, so a vehicle at (99.2, 4) shows as "(99.2, 4)" and one at
    /// (100, 0) as "(100, 0)".
    /// </summary>
    public string Screen() =>
        $"score: {Show(score)} | warnings: {Show(warnings)} | large: {Show(large)} | lane: {player.lane} | vehicles: " +
        string.Join(", ", With<VehicleController>().Select(v => $"{v.name} ({v.transform.position.x:0.#}, {v.transform.position.z:0.#})"));

    /// <summary>
    /// Strips rich-text tags and turns line breaks into spaces, so
    /// "Warnings\noo&lt;color=red&gt;x&lt;/color&gt;" shows as "Warnings oox".
    /// </summary>
    static string Show(Text text) => Regex.Replace(text.text, "<[^>]*>", "").Replace('\n', ' ');
}
