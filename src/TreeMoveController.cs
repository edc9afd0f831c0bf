using UnityEngine;

public class TreeMoveController : MonoBehaviour
{
    public float timer;
    public float defaultTimer;
    public float speed;
    public VehicleSpawnController vehicleSpawnController;

    // Start is called before the first frame update
    void Start()
    {

    }

    // FixedUpdate is called at a fixed time step
    void FixedUpdate()
    {
        // Moves along negative local x; Time.deltaTime inside FixedUpdate gives the fixed step, so
        // speed is in units per second.
        this.transform.Translate(new Vector3(-1, 0, 0) * speed * Time.deltaTime);
    }
}
