/*
 * Spawns vehicles from a weighted pool of prefabs into one of three lanes while inGame is set, and
 * speeds up play after each spawn. Start builds the pool and copies setTimer and setSpeed into the
 * live timer, defaultTimer and speed, which PlayerController also resets on restart. Each vehicle
 * gets a VehicleController carrying the speed at its spawn time, so later speed increases do not
 * affect vehicles already moving.
 */
using System.Collections.Generic;
using UnityEngine;

public class VehicleSpawnController : MonoBehaviour
{
    int lastSpawn = 1;
    [Space]
    [Header("Spawn")]
    [SerializeField]
    private Vector3[] spawns = new Vector3[3];
    [Header("Cars")]
    [SerializeField]
    private GameObject[] cars;
    [SerializeField]
    private GameObject[] sportsCars;
    [SerializeField]
    private GameObject[] pickupTruck;
    [Header("Larger Vehicles")]
    [SerializeField]
    private GameObject[] truck;
    [SerializeField]
    private GameObject[] truckCab;
    [SerializeField]
    private GameObject[] bus;
    [SerializeField]
    private GameObject[] van;
    [Header("Service")]
    [SerializeField]
    private GameObject fireengine;
    [SerializeField]
    private GameObject ambulance;
    [SerializeField]
    private GameObject[] police;
    [Space]
    [Header("Properties")]
    public float setTimer;
    public float setSpeed;
    // The spawn interval shrinks with each spawn but never below this, in seconds.
    public float minTimer = 0.25f;
    [Header("DONUT Change")]
    [SerializeField]
    public float timer;
    public float defaultTimer;
    [SerializeField]
    public float speed;
    public bool inGame;
    [Space]
    [SerializeField]
    private List<GameObject> allVehicles = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        foreach (GameObject i in cars) {
            allVehicles.Add(i);
        } 
        foreach (GameObject i in sportsCars) {
            allVehicles.Add(i);
        } 
        foreach (GameObject i in pickupTruck) {
            allVehicles.Add(i);
        } 
        foreach (GameObject i in truck) {
            allVehicles.Add(i);
        }
        foreach (GameObject i in truckCab) {
            allVehicles.Add(i);
        }
         foreach (GameObject i in bus) {
            allVehicles.Add(i);
        }
         foreach (GameObject i in van) {
            allVehicles.Add(i);
        }
        // Each police prefab is added three times and the fire engine twice. With ten ordinary
        // prefabs, one police prefab, a fire engine and an ambulance, the 16-entry pool picks
        // police 3 times in 16.
        foreach (GameObject i in police) {
            allVehicles.Add(i);
            allVehicles.Add(i);
            allVehicles.Add(i);
        }
        allVehicles.Add(fireengine);
        allVehicles.Add(fireengine);
        allVehicles.Add(ambulance);

        timer = setTimer;
        speed = setSpeed;
        defaultTimer = timer;
    }

    // FixedUpdate is called at a fixed time step
    void FixedUpdate()
    {
        if (inGame == true) {
            timer -= Time.deltaTime;

            if(timer <= 0f)
            {
                // Each spawn makes later vehicles 0.7 faster and shortens the interval by 0.015
                // seconds, down to minTimer.
                SpawnVehicle();
                // defaultTimer shrinks after being copied, so each new interval applies one spawn
                // later: with setTimer 1, spawns come at 1 s and 2 s, then 0.985 s after that.
                timer = defaultTimer;
                speed += 0.7f;
                defaultTimer = System.Math.Max(defaultTimer - 0.015f, minTimer);
            }
        }
    }

    public void SpawnVehicle()
    {
        GameObject obj = allVehicles[Random.Range(0, allVehicles.Count)];
        int random = Random.Range(0, 3);

        Vector3 pos = spawns[random];

        GameObject car = Instantiate(obj);
        // y is fixed at 1 whatever the spawn point holds, and the -90 degree yaw turns the prefab
        // so VehicleController's local +z movement heads along world negative x.
        car.transform.position = new Vector3(pos.x, 1, pos.z);
        car.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
        VehicleController vehicle = car.AddComponent<VehicleController>();
        vehicle.speed = speed;
    }

    void Countdown() {
        
    }
}
