using UnityEngine;

public class EndCollision : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Destroys the parent of whatever enters this trigger, so spawned vehicles and plants must
    /// have their collider on a child of the root object.
    /// </summary>
    private void OnTriggerEnter(Collider other) {
        Debug.Log(other.gameObject.transform.parent.tag + "lol");
        if (other.gameObject.transform.parent.tag == "vehicles" || other.gameObject.transform.parent.tag == "bush" || other.gameObject.transform.parent.tag == "tree") {
            Debug.Log("ok");
            Destroy(other.gameObject.transform.parent.gameObject);
        }
    }
}
