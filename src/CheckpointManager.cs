/*
 * Runs the checkpoint mode's countdown and shows it as mm:ss.mmm. Each frame it sets the shared
 * obstacle speed from the player's boost and from hit flags written by CheckpointBehaviour. speed
 * is the sum of driveSpeed and hitSpeed, and obstacles and the spawner read it. Checkpoint adds
 * time. When time reaches zero it breaks up the player and disables itself.
 */
using UnityEngine;
using UnityEngine.UI;

// Manages the timer and speed during the checkpoint mode

public class CheckpointManager : MonoBehaviour {

    public Text Timer;
    private float minutes;
    private float seconds;
    private float milliseconds;

    public GameObject player;

    public float time = 30;
    public float minSpeed = 40;
    public float driveSpeed = 30;
    public float speed = 30;
    public int boost;

    public int hit;
    public float slowDown;
    public float hitSpeed;

    private void OnEnable() {
        Timer.enabled = true;
    }

    void Start() {
        // Raises driveSpeed to minSpeed so the starting speed is never below the floor that the
        // decay clamps to.
        if (driveSpeed < minSpeed) {
            driveSpeed = minSpeed;
        }
    }

    void Update() {
        time -= Time.deltaTime;

        // Example: time 75.4321 gives minutes 1 and seconds 15. floor(75432.1) % 1000 gives 432,
        // so the text reads "01:15.432".
        minutes = Mathf.FloorToInt(time / 60F);
        seconds = Mathf.FloorToInt(time % 60F);
        milliseconds = Mathf.RoundToInt(Mathf.FloorToInt(1000 * time) % 1000);

        Timer.text = minutes.ToString("00") + ":" + seconds.ToString("00") + "." + milliseconds.ToString("000");

        boost = player.GetComponent<PlayerMovement>().boost;

        // Speed changes only while the player is at or below height 1.1. Boost 0 decays 7 per
        // second down to minSpeed, and boost 1 adds 5 per second up to 60.
        if (boost == 0 && driveSpeed > minSpeed && player.transform.position.y <= 1.1) {
            driveSpeed = Mathf.Max((driveSpeed - (7 * Time.deltaTime)), minSpeed);
        }
        else if (boost == 1 && player.transform.position.y <= 1.1) {
            driveSpeed = Mathf.Min((driveSpeed + (5 * Time.deltaTime)), 60);
        }

        // An obstacle hit is used once: it starts a 7-unit slowdown and clears the flag.
        if (hit == 1) {
            slowDown = 7;
            hit = 0;
        }
        else if (hit == 2 && player.transform.position.y > 3) {
            hitSpeed = Mathf.Min((hitSpeed + (30 * Time.deltaTime)), 20);
        }
        else {
            hitSpeed = Mathf.Max((hitSpeed - (30 * Time.deltaTime)), 0);
        }

        // slowDown and driveSpeed fall at the same rate, so a hit takes about 7 off driveSpeed
        // over about 0.28 s. This step has no minSpeed clamp.
        if (slowDown > 0) {
            slowDown -= 25 * Time.deltaTime;
            driveSpeed -= 25 * Time.deltaTime;
        }


        speed = driveSpeed + hitSpeed;



        if (player.transform.position.y < 0.5f) {
            Timer.gameObject.GetComponent<Animator>().enabled = true;
        }

        // Disabling this component stops Update, so this end-of-time block runs once.
        if (time <= 0f) {
            speed = 0;
            time = 0;
            Timer.text = "00:00.000";
            Timer.gameObject.GetComponent<Animator>().enabled = true;
            player.GetComponent<playerCollision>().Breakup();
            gameObject.GetComponent<CheckpointManager>().enabled = false;
        }

    }

    public void Checkpoint(float timeBoost) {
        // The sound plays only for a 5 s boost when more than 4 s remain.
        if (timeBoost == 5 && time > 4) {
            GetComponent<AudioSource>().Play();
        }
        time += timeBoost;
        Timer.GetComponent<TimerColour>().checkpoint();
    }

    public void Continue() {
        Timer.gameObject.SetActive(true);
        Timer.GetComponent<TimerColour>().checkpoint();
    }
}
