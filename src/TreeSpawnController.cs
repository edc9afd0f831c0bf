/*
 * Spawns one tree and one bush at fixed points each time a countdown runs out. Each gets a
 * TreeMoveController so it drifts along negative x at the vehicle speed current at that moment.
 * The countdown is reset from the VehicleSpawnController's defaultTimer, so plants appear at the
 * same shrinking interval as vehicles, though this countdown does not check inGame.
 */
using System.Collections.Generic;
using UnityEngine;

public class TreeSpawnController : MonoBehaviour
{   
    [SerializeField]
    private GameObject[] trees = new GameObject[3];
    [SerializeField]
    private GameObject[] bushes = new GameObject[3];
    [SerializeField]
    private Vector3 spawnTrees;
    [SerializeField]
    private Vector3 spawnBushes;
    [SerializeField]
    private VehicleSpawnController vehicleSpawnController;
    float timer, defaultTimer, speed;
    [SerializeField]
    private List<GameObject> allPlants = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        foreach (GameObject i in trees) {
            allPlants.Add(i);
        }
        foreach (GameObject i in bushes) {
            allPlants.Add(i);
        }
    }

    // FixedUpdate is called at a fixed time step
    void FixedUpdate()
    {
        // timer starts at zero, so the first FixedUpdate already spawns.
        timer -= Time.deltaTime;

        if(timer <= 0f)
        {
            SpawnPlants();
            timer = vehicleSpawnController.defaultTimer;
        }
    }

    void SpawnPlants()
    {
        // Random.Range with int arguments excludes 3, giving indices 0 to 2, so trees and bushes
        // each need three entries.
        GameObject plant = Instantiate(trees[Random.Range(0, 3)]);
        plant.transform.position = spawnTrees;
        plant.transform.tag = "tree";
        TreeMoveController tree = plant.AddComponent<TreeMoveController>();
        tree.speed = vehicleSpawnController.speed;

        GameObject bush = Instantiate(bushes[Random.Range(0, 3)]);
        bush.transform.position = spawnBushes;
        bush.transform.tag = "bush";
        TreeMoveController bush1 = bush.AddComponent<TreeMoveController>();
        bush1.vehicleSpawnController = vehicleSpawnController;
        bush1.speed = vehicleSpawnController.speed;
    }
}
