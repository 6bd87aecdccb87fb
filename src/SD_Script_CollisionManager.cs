/*
 * Tracks the player's health and the number of following babies, reacting to 2D collisions and
 * triggers. Damage from tagged enemies is rate-limited by a cooldown that starts at zero, so the
 * first hit counts and later hits need the configured delay. Update swaps the hurt animation out
 * after a short time. Touching a collectible makes it follow and records a checkpoint through the
 * record-keeping component, whose follower count becomes the score each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class SD_Script_CollisionManager : MonoBehaviour
{
    public float health = 2.0f;
    public float score;
    public Text healthText;
    public Text scoreText;

    public float m_OrigCollisionDelayInSeconds = 2.0f;
    public float m_timeToLiveOfCollisionAnimation = 0.5f;
    public float m_totalScoreToBeAchieved;

    private float m_currentTimeinSeconds;
    private bool m_isCollisionOccured;
    private float m_lastCollisionTime;
    private float m_collisionDelayInSeconds;

    private GameObject[] babyJellyFish;
    private int numOfBabyJellyFish;
    private Animator m_animator;

    // Use this for initialization
    void Start()
    {
        // Start overwrites the inspector values, so health, score and the target of three babies
        // begin as shown here.
        health = 2.0f;
        score = 0.0f;
        m_totalScoreToBeAchieved = 3.0f;
        m_animator = GetComponent<Animator>();

        m_collisionDelayInSeconds = 0.0f;

        babyJellyFish = new GameObject[10];
    }

    // Update is called once per frame
    void Update()
    {
        if (SD_Script_GameManager.Instance.GameIsPaused == true)
        {
            return;
        }

        SetCountText();
        SetCollectibleText();
        CalculateScore();

        // The death clip is replayed on every unpaused frame while health is at or below zero.
        if (health <= 0.0f)
        {
            m_animator.Play("Dead");
        }

        // Returns to the blank swim clip once the hurt clip has run its time-to-live. For example,
        // a hit at 4.0 s with 0.5 s ends after 4.5 s.
        if (m_isCollisionOccured == true &&
            Time.time > m_currentTimeinSeconds + m_timeToLiveOfCollisionAnimation)
        {
            m_animator.Play("Jami_swim_blank");
            m_isCollisionOccured = false;
        }

    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        GameObject collidedWith = collision.gameObject;

        // Re-enables collision with whatever was hit before the tag checks below decide whether to
        // ignore it again.
        Physics2D.IgnoreCollision(GetComponent<Collider2D>(), collidedWith.GetComponent<Collider2D>(), false);

        // n seconds before impacting on Jamis's health or color. This avoids jami going through consistent
        // damages.
        if (Time.time - m_lastCollisionTime > m_collisionDelayInSeconds)
        {
            // The timestamp updates on any contact past the cooldown, not only damaging ones, so a
            // harmless bump also restarts the wait.
            m_lastCollisionTime = Time.time;

            if (collidedWith.tag == "Eel" || collidedWith.tag == "Shark" ||
                collidedWith.tag == "Spikes" || collidedWith.tag == "AnglerFish")
            {
                m_collisionDelayInSeconds = m_OrigCollisionDelayInSeconds;

                health--;
                SetCountText();

                // Screenshake triggers when Jami takes damage.
                gameObject.GetComponent<SD_Script_Screenshake>().enableScreenShake();

                m_animator.Play("Hurt");

                m_currentTimeinSeconds = Time.time;
                m_isCollisionOccured = true;
            }
        }

        if (collidedWith.tag == "Collectible")
        {
            // Stops the baby from physically colliding with the player and halts its velocity so
            // it can trail behind.
            Physics2D.IgnoreCollision(GetComponent<Collider2D>(), collidedWith.GetComponent<Collider2D>(), true);

            collidedWith.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

            // Only the first pickup of a baby saves the respawn checkpoint, storing the current
            // position and health.
            if (!collidedWith.GetComponent<SD_Script_FollowTheJellyFish>().isFollowing)
            {
                // set following state for the baby
                collidedWith.GetComponent<SD_Script_FollowTheJellyFish>().isFollowing = true;

                // set the current checkpoint to the current location & increment numOfBabies that can be added to the list
                // after the next checkpoint.
                gameObject.GetComponent<SD_Script_KeepRecordOfBabies>().mostRecentRespawnCheckPoint = transform.position;
                gameObject.GetComponent<SD_Script_KeepRecordOfBabies>().healthAtMostRecentCheckPoint = health;

                // NOTE: Only add the baby when you get the first set of babies
                gameObject.GetComponent<SD_Script_KeepRecordOfBabies>().checkAndAddThisBabyAsFollowingAtMostRecentCheckPoint(collidedWith);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        GameObject collidedWith = collision.gameObject;

        if (collidedWith.tag == "HealthPickup")
        {
            Destroy(collidedWith);
            // Health pickups add one, capped at three; at 3 the pickup is still destroyed with no
            // gain.
            health = Mathf.Clamp(health + 1.0f, 0.0f, 3.0f);
        }

        if (collidedWith.tag == "Finish")
        {
            // The finish object is destroyed only once the babies-following score reaches the
            // target.
            if (score >= m_totalScoreToBeAchieved)
            {
                Destroy(collidedWith);
            }

            if (collidedWith.tag == "Last Level" && score >= m_totalScoreToBeAchieved)
            {
                Destroy(collidedWith);
            }
        }

        if (collidedWith.tag == "Move On")
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Win Screen");
        }
    }

    void SetCountText()
    {
        if (healthText != null)
        {
            healthText.text = "H e a l t h: " + health.ToString();
        }
    }

    void SetCollectibleText()
    {
        if (scoreText != null)
        {
            scoreText.text = "B a b i e s: " + score.ToString() + " / 3";
        }
    }

    void CalculateScore()
    {
        // the score is the number of babies following right now
        score = gameObject.GetComponent<SD_Script_KeepRecordOfBabies>().numberOfBabiesFollowingRightNow();
    }
}
