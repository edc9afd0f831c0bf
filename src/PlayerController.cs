/*
 * Runs the player's side of the game: keyboard input, lane position, score, warning count and the
 * on-screen texts. It keeps the VehicleSpawnController's inGame flag in step with its own. Each
 * Update first checks for game over, then handles Space (start, restart or a point), then ages the
 * large text, and finally moves between three lanes while a game is running. Score and warnings
 * are public and are also changed from outside, so UpdateText and UpdateWarningText must be called
 * after changing them. RestartGame puts the spawner's speed and timers back to their configured
 * start values.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    
    /// <summary>
    /// Current lane is -1, 0 or 1, which LaneChange maps to laneZPosition indices 0, 1 and 2.
    /// </summary>
    public int lane;
    [SerializeField]
    private int[] laneZPosition = new int[3];
    [SerializeField]
    public GameObject[] importantVehicles;
    [SerializeField]
    public GameObject[] largerVehicles;
    [Space]
    [SerializeField]
    private Text scoreText;
    [SerializeField]
    private Text warningText;
    [SerializeField]
    private Text largeText;
    [SerializeField]
    public bool inGame;
    [SerializeField]
    public int score;
    [SerializeField]
    public int warnings;
    [SerializeField]
    private VehicleSpawnController vehicleSpawnController;
    [SerializeField]
    public AudioSource crashSound;
    [SerializeField]
    public AudioSource laneSound;
    [SerializeField]
    public AudioSource warningSound;
    /// <summary>
    /// Seconds left before Update clears largeText; at or below zero the text is cleared every
    /// frame.
    /// </summary>
    float timerLargeText = 0f;


    void Start()
    {
        largeText.text = "";
        UpdateWarningText(true, "Press SPACE to start");
    }


    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }

        // Runs every frame while warnings stay at four or more, so the 60-second Game Over text
        // keeps being renewed until a restart. It runs before the Space check, so that check
        // already sees inGame as false.
        if (warnings >= 4) {
            inGame = false;
            vehicleSpawnController.inGame = false;
            EnableLargeText("Game Over", 60);
            UpdateWarningText(true, "Press Space to restart");
        }

        if (Input.GetKeyDown(KeyCode.Space)) {
            if (inGame == false) {
                // Only a game over leads to a full reset; otherwise Space starts the game and the
                // warning line goes back to the marks for the current count.
                if (warnings >= 4) {
                    RestartGame();
                }
                else {
                    ChangeGameStatus();
                    UpdateWarningText();
                }
            }
            else {
                // During a game, Space adds one point and shows a message for one second.
                EnableLargeText("game-site.example", 1);
                score += 1;
                UpdateText();
            }
        }

        //hide centerText after some time
        if (timerLargeText > 0) {
            timerLargeText -= Time.deltaTime;
            Debug.Log("gjhk");
        }
        else {
            largeText.text = "";
        }

        // Each check reads lane after the previous move, so pressing Down and S together from lane
        // 1 moves two lanes to -1, while from lane 0 the second check stops at -1.
        if (inGame == true) {
            if(Input.GetKeyDown(KeyCode.DownArrow) && lane != -1)
            {
                LaneChange(lane - 1);
            }
            if(Input.GetKeyDown(KeyCode.UpArrow) && lane != 1)
            {
                LaneChange(lane + 1);
            }

            if(Input.GetKeyDown(KeyCode.S) && lane != -1)
            {
                LaneChange(lane - 1);
            }
            if(Input.GetKeyDown(KeyCode.W) && lane != 1)
            {
                LaneChange(lane + 1);
            }
        }   
    }

    /// <summary>
    /// Values other than -1, 0 and 1 match no case and leave position, sound and lane unchanged;
    /// only z changes, while x and y are kept.
    /// </summary>
    public void LaneChange(int newLane) {
        switch(newLane)
        {
            case -1:
                this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, laneZPosition[0]);
                laneSound.Play();
                lane = -1;
                break;
            case 0:
                this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, laneZPosition[1]);
                laneSound.Play();
                lane = 0;
                break;
            case 1:
                this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, laneZPosition[2]);
                laneSound.Play();
                lane = 1;
                break;
        }
    }

    public void UpdateText() {
        scoreText.text = score.ToString();
    }

    /// <summary>
    /// When custom is set, customText replaces the warning line and nothing else happens. Otherwise
    /// warnings 0 to 3 pick the marks, and 1 to 3 also play the warning sound and flash the marks
    /// for the default three seconds. Any other count leaves the text as it was.
    /// </summary>
    public void UpdateWarningText(bool custom = false, string customText = "") {
        if (custom == true) {
            warningText.text = customText;
        }
        else if (warnings == 0) {
            warningText.text = "ooo";
        }
        else if (warnings == 1) {
            warningSound.Play();
            warningText.text = "oo<color=red>x</color>";
            EnableLargeText("Warnings\noo<color=red>x</color>");
        }
        else if (warnings == 2) {
            warningSound.Play();
            warningText.text = "o<color=red>xx</color>";
            EnableLargeText("Warnings\no<color=red>xx</color>");
        }
        else if (warnings == 3) {
            warningSound.Play();
            warningText.text = "<color=red>xxx</color>";
            EnableLargeText("Warnings\n<color=red>xxx</color>");
        } 
    }

    /// <summary>
    /// Flips inGame on both this and the spawner so they stay matched; starting also refreshes the
    /// score display.
    /// </summary>
    void ChangeGameStatus() {
        if (inGame == true) {
            inGame = false;
            vehicleSpawnController.inGame = false;
        }
        else {
            inGame = true;
            vehicleSpawnController.inGame = true;
            UpdateText();
        }
    }

    /// <summary>
    /// time is in seconds and is counted down in Update; a later call replaces both the text and
    /// the remaining time.
    /// </summary>
    void EnableLargeText(string text, float time = 3) {
        largeText.text = text;
        timerLargeText = time;
    }

    /// <summary>
    /// Copies the timer into defaultTimer after the timer is reset, so the shrinking interval
    /// starts over. The game resumes at once rather than waiting for another Space press.
    /// </summary>
    void RestartGame() {
        warnings = 0;
        score = 0;
        vehicleSpawnController.speed = vehicleSpawnController.setSpeed;
        vehicleSpawnController.timer = vehicleSpawnController.setTimer;
        vehicleSpawnController.defaultTimer = vehicleSpawnController.timer;
        inGame = true;
        vehicleSpawnController.inGame = true;
        UpdateWarningText();
        UpdateText();
        EnableLargeText("Go!", 2);
    }
}
