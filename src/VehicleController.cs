using UnityEngine;

public class VehicleController : MonoBehaviour
{
    public float speed = 1f;

    // Start is called before the first frame update
    void Start()
    {

    }

    // FixedUpdate is called at a fixed time step
    void FixedUpdate()
    {
        // Moves along local z; spawned cars are rotated -90 degrees about y so this becomes world
        // travel toward the player.
        this.transform.Translate(new Vector3(0, 0, 1) * speed * Time.deltaTime);
    }
}
