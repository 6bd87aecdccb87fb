/*
 * Moves a background shark back and forth along the x axis at one unit per second, between its
 * spawn x minus and plus a radius, and turns it 180 degrees about y at each end. Update skips the
 * movement while the game manager reports a pause. Start stores the spawn position, grabs the body
 * and animator, and sets the wander state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// This is for the Background sharks
/// </summary>
public class AC_Script_Background_Shark_Movement : MonoBehaviour
{
    public float m_rotationDeltaInDegrees = 3.0f;
    public float m_radiusOfMovement = 5.0f;
    public float rangeOfVision = 10.0f; // how far away can the shark see Jami

    private float m_startX;
    private float m_startY;
    private float m_startZ;

    private float m_origStartX; // original spawn start x
    private float m_origStartY; // original spawn start y

    private float m_moveDirection = 1.0f;

    private bool isOnAngleRange;
    private bool isOnOrigAngleRange;

    private Animator anim;
    private State m_currentState;
    private float m_angle; // angle of the Shark
    private float m_travelDistanceInAttackMode;
    private float m_originalDistance;

    private float m_travelDistanceInGoBackMode;
    private float m_originalGoBackDistance;
    private Rigidbody2D rb;

    private enum State
    {
        Wander,
        Attack,
        GoBack
    };

    void Start()
    {
        // set the initial centers
        m_origStartX = transform.position.x;
        m_origStartY = transform.position.y;
        m_moveDirection = 1.0f;

        // set the initial starting points
        m_startX = transform.position.x;
        m_startY = transform.position.y;
        m_startZ = transform.position.z;

        m_currentState = State.Wander;

        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // This check runs before any movement, so a paused game freezes the shark in place.
        if (SD_Script_GameManager.Instance.GameIsPaused == true)
        {
            return;
        }

        StartOriginalRoutine();
    }

    void StartOriginalRoutine()
    {
        // At the left bound the shark reverses to move right, flips, and has its x clamped back
        // onto the bound so the next step starts inside the range. For example, spawn x 10 with
        // radius 5 turns at 5 and at 15.
        if (transform.position.x <= (m_origStartX - m_radiusOfMovement))
        {
            m_moveDirection = 1.0f;
            transform.Rotate(0f, -180f, 0f);
            transform.position = new Vector3((m_origStartX - m_radiusOfMovement), transform.position.y, transform.position.z);
        }
        if (transform.position.x >= (m_origStartX + m_radiusOfMovement))
        {
            m_moveDirection = -1.0f;
            transform.Rotate(0f, 180f, 0f);
            transform.position = new Vector3((m_origStartX + m_radiusOfMovement), transform.position.y, transform.position.z);
        }

        // Speed is fixed at one unit per second in the current direction, scaled by frame time,
        // and is set directly on the transform rather than through the rigidbody.
        transform.position = new Vector3(transform.position.x + (m_moveDirection * Time.deltaTime), transform.position.y, transform.position.z);
    }
}
