/*
 * Sits on a child of the player and turns its collisions into warnings or points on the parent's
 * PlayerController, which is cached in Start. While a game runs, every hit plays the crash sound.
 * A hit counts as a warning if the other collider's parent name contains the name of any
 * importantVehicles prefab, and as a point otherwise.
 */
using UnityEngine;

public class playerCollisionControl : MonoBehaviour
{
    PlayerController player;
    // Start is called before the first frame update
    void Start()
    {
        player = this.transform.parent.gameObject.GetComponent<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter(Collision collision) {
        if (player.inGame == true) {
            player.crashSound.Play();

            bool found = false;
            Debug.Log("Hello");
            foreach (GameObject vehicle in player.importantVehicles) {
                // Using Contains rather than equality lets instance names ending in (Clone) match
                // their prefab, and break keeps one hit to one warning.
                if (collision.collider.gameObject.transform.parent.name.Contains(vehicle.name)) {
                    Debug.Log("IMPORTANT");
                    player.warnings += 1;
                    player.UpdateWarningText();
                    found = true;
                    break;
                }
            }

            if (found == false) {
                player.score += 1;
                player.UpdateText();
            }
        }
    }
}
