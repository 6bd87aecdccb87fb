/*
 * Drives a patrolling enemy through a three-state machine in Update, and does nothing while the
 * game is paused. In Wander it moves left and right within m_radiusOfMovement of its start x. It
 * switches to Attack when the player is inside a 45 degree cone around its facing and closer than
 * rangeOfVision. In Attack it first turns toward the player a few degrees per frame, then swims
 * straight until it has covered the distance measured when the attack began. In GoBack it heads
 * for the start point until it has covered the distance measured at that switch, then resets its
 * rotation and wanders again.
 */
using UnityEngine;

internal enum AnglerFishState
{
    IDLE,
    ATTACK,
    GOBACK
}

public class SD_Script_Shark : MonoBehaviour
{
    // In degrees
    public float m_rotationDeltaInDegrees = 3.0f;

    /// <summary>
    /// Half the width of the patrol: a start x of 10 and a radius of 5 keep the patrol between x 5
    /// and x 15.
    /// </summary>
    public float m_radiusOfMovement = 5.0f;
    public float rangeOfVision = 10.0f;

    public float m_attackSpeed = 8.0f;
    public float m_gobackSpeed = 7.0f;
    public float m_normalSpeed = 6.0f;

    private float m_startX;
    private float m_startY;
    private float m_startZ;
    private float m_origStartX;
    private float m_origStartY;

    public GameObject Jami;
    /// <summary>
    /// Becomes true once the turn toward the player has finished. From then on, Attack stops
    /// turning and only moves.
    /// </summary>
    private bool isOnAngleRange;
    private bool isOnOrigAngleRange;

    private Animator anim;

    enum State { Wander, Attack, GoBack };

    private State m_currentState;
    private float m_angle;
    /// <summary>
    /// Plus one means moving right and minus one means moving left; it must agree with the y flip
    /// of the transform.
    /// </summary>
    private float m_moveDirection = 1.0f;

    /// <summary>
    /// The distance covered so far, summed from real per-frame movement and compared with the
    /// distance captured at the state change.
    /// </summary>
    private float m_travelDistanceInAttackMode;
    private float m_originalDistance;

    private float m_travelDistanceInGoBackMode;
    private float m_originalGoBackDistance;


    Rigidbody2D rb;


    void Start()
    {
        m_origStartX = this.transform.position.x;
        m_origStartY = this.transform.position.y;

        // Needs at least one object tagged Player in the scene, otherwise indexing the empty array
        // throws.
        Jami = GameObject.FindGameObjectsWithTag("Player")[0];

        m_moveDirection = 1.0f;

        m_startX = this.transform.position.x;
        m_startY = this.transform.position.y;
        m_startZ = this.transform.position.z;

        m_currentState = State.Wander;

        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        if (SD_Script_GameManager.Instance.GameIsPaused)
            return;

        switch (m_currentState)
        {
            case State.Wander:
                {
                    StartOriginalRoutine();

                    bool succeedFindingPlayerForAttack = CheckIfPlayerOnRange();
                    if (succeedFindingPlayerForAttack)
                    {
                        // Set current distance
                        Vector2 sharkToPlayerVector = getDistanceVector();

                        // Check if the distance between the player and the object is less than the range of vision
                        if (sharkToPlayerVector.magnitude < rangeOfVision)
                        {
                            m_currentState = State.Attack;
                            isOnAngleRange = false;

                            m_travelDistanceInAttackMode = 0.0f;
                            // The attack run equals the distance to the player at this moment, so
                            // the shark passes roughly through where the player was.
                            m_originalDistance = (getPlayerPosition() - getPosition()).magnitude;
                        }
                    }
                } break;

            case State.Attack:
                {
                    StartAttackMode();

                    if (m_travelDistanceInAttackMode > m_originalDistance)
                    {
                        m_currentState = State.GoBack;
                        isOnOrigAngleRange = false;

                        m_travelDistanceInGoBackMode = 0.0f;
                        Vector2 origPos = new Vector2(m_origStartX, m_origStartY);
                        // The return distance is measured from wherever the attack ended.
                        m_originalGoBackDistance = (origPos - getPosition()).magnitude;
                    }

                } break;

            case State.GoBack:
                {
                    GoBackToOriginalPosition();
                    
                    if (m_travelDistanceInGoBackMode > m_originalGoBackDistance)
                    {
                        m_currentState = State.Wander;
                        isOnOrigAngleRange = false;
                        isOnAngleRange = false;

                        // Reset the angle back to zero
                        this.transform.eulerAngles = Vector3.zero;

                        m_moveDirection = 1.0f;
                    }
                    
                } break;
        }
    }

    /// <summary>
    /// At either edge of the patrol, the shark flips 180 degrees around y, reverses direction and
    /// snaps back onto the edge. It then moves m_normalSpeed units per second, about 0.1 per frame
    /// at 6 units per second and 60 frames per second.
    /// </summary>
    private void StartOriginalRoutine()
    {
        // Wander state behaviour
        if (this.transform.position.x <= m_origStartX - m_radiusOfMovement)
        {
            m_moveDirection = 1.0f;
            this.transform.Rotate(0, -180, 0);

            this.transform.position = new Vector3(m_origStartX - m_radiusOfMovement, transform.position.y, transform.position.z);
        }

        if (this.transform.position.x >= m_origStartX + m_radiusOfMovement)
        {
            m_moveDirection = -1.0f;
            this.transform.Rotate(0, 180, 0);

            this.transform.position = new Vector3(m_origStartX + m_radiusOfMovement, transform.position.y, transform.position.z);
        }

        this.transform.position = new Vector3(transform.position.x + m_moveDirection * m_normalSpeed * Time.deltaTime, transform.position.y, transform.position.z);
    }

    /// <summary>
    /// The facing axis comes from the y rotation only. The player counts as in view when the dot
    /// product with the facing axis exceeds cos 45, about 0.707, so the player must be within 45
    /// degrees of straight ahead.
    /// </summary>
    private bool CheckIfPlayerOnRange()
    {
        Vector2 forward = getPlayerPosition() - getPosition();
        forward = forward.normalized;

        if (DotProduct(forward, getNormalUnitVectorY()) > CosDegrees(45))
        {
            return true;
        }
        else
        {
            return false;
        }

    }

    private void StartAttackMode()
    {
        // Set the angle to face the player
        if (!isOnAngleRange)
        {
            Vector2 forward = getPlayerPosition() - getPosition();
            forward = forward.normalized;

            // Dividing the Atan2 radians by pi/180 gives degrees between -180 and 180.
            float angle = Mathf.Atan2(forward.y, forward.x) / (Mathf.PI / 180.0f);

            m_angle = this.gameObject.transform.eulerAngles.z;

            angle = doAngleCorrection(angle);
            // eulerAngles returns values from 0 to 360, so 270 is brought to -90 to match the
            // range of the target angle.
            m_angle = doAngleCorrection(m_angle);

            // Find the angle of the player from what the shark is facing
            float angleBetween;
            // When flipped to face left, the visible heading is 180 minus the z angle, so the gap
            // is measured from that heading.
            if (m_moveDirection == -1.0f)
            {
                angleBetween = GetAngularDisplacement(180 - m_angle, angle);
            }
            else
            {
                angleBetween = GetAngularDisplacement(m_angle, angle);
            }
            

            float turnDirection;
            if (m_moveDirection == -1.0f)
            {
                turnDirection = getTurnDirection(180 - m_angle, angle);
            }
            else
            {
                turnDirection = getTurnDirection(m_angle, angle);
            }
                

            // If the shark is facing the other direction, flip the angle.
            if (m_moveDirection == -1.0f)
            {
                // While flipped around y, a positive z rotation turns the other way in world
                // space, so both the sign and the gap are negated.
                turnDirection *= -1f;
                angleBetween *= -1f;
            }

            // Each frame turns at most m_rotationDeltaInDegrees. With a gap of 7 and a step of 3,
            // the turns go 3, 3, then 1 clamped, and the flag is set. A gap of 0 is clamped at
            // once, because getTurnDirection returns 1 for equal angles.
            float currentRotation = turnDirection * m_rotationDeltaInDegrees;

            if (turnDirection > 0.0f)
            {
                if (currentRotation > angleBetween)
                {
                    currentRotation = angleBetween;
                    isOnAngleRange = true;
                }
            }

            if (turnDirection < 0.0f)
            {
                if (currentRotation < angleBetween)
                {
                    currentRotation = angleBetween;
                    isOnAngleRange = true;
                }
            }

            m_angle += currentRotation;

            float currentY = this.transform.eulerAngles.y;

            this.transform.eulerAngles = new Vector3(0, currentY, m_angle);

        }
        else
        {
            MoveInDirectionWithOriginalLimits();
        }
    }

    private void MoveInDirectionWithOriginalLimits()
    {
        // Plays the animation three times faster while charging.
        anim.speed = 3.0f;

        Vector3 oldPosition = this.transform.position;

        // Moves along the current heading at m_attackSpeed and forces z to 0.
        this.transform.position = new Vector3(transform.position.x + GetNormalUnitVector().x * Time.deltaTime * m_attackSpeed, transform.position.y + GetNormalUnitVector().y * Time.deltaTime * m_attackSpeed, 0);

        Vector3 newPosition = this.transform.position;

        m_travelDistanceInAttackMode += (newPosition - oldPosition).magnitude;
    }

    /// <summary>
    /// Because isOnOrigAngleRange is never set true in this class, the heading toward the start
    /// point is recomputed every frame.
    /// </summary>
    private void GoBackToOriginalPosition()
    {
        if (!isOnOrigAngleRange)
        {
            Vector2 origPos = new Vector2(m_origStartX, m_origStartY);
            Vector2 forward = origPos - getPosition();
            forward = forward.normalized;

            float angle = Mathf.Atan2(forward.y, forward.x) / (Mathf.PI / 180.0f);

            m_angle = this.gameObject.transform.eulerAngles.z;
            m_angle = doAngleCorrection(m_angle);

            float currentY = this.transform.eulerAngles.y;

            // Moving right, the shark is flipped to y 180 and stores 180 minus the angle.
            // GetNormalUnitVector mirrors it back: for a start point straight to the left, angle
            // 180 becomes z 0, and the heading comes out as (-1,0).
            if (m_moveDirection == 1.0f)
            {
                angle = 180.0f - angle;
                currentY = 180;
            }

            if (m_moveDirection == -1.0f)
            {
                currentY = 0;
            }

            this.transform.eulerAngles = new Vector3(0, currentY, angle);
        }

        MoveInDirectionWithOriginalPositions();
    }

    private void MoveInDirectionWithOriginalPositions()
    {
        // Returns the animation to normal speed while heading home.
        anim.speed = 1.0f;

        Vector3 oldPosition = this.transform.position;

        this.transform.position = new Vector3(transform.position.x + GetNormalUnitVector().x * Time.deltaTime * m_gobackSpeed, transform.position.y + GetNormalUnitVector().y * Time.deltaTime * m_gobackSpeed, 0);

        Vector3 newPosition = this.transform.position;

        m_travelDistanceInGoBackMode += (newPosition - oldPosition).magnitude;
    }

    /// <summary>
    /// Picks the shorter way round: start 170 to end -170 gives a difference of -340, which falls
    /// through to +1, turning through 180. Start -170 to end 170 gives 340, which gives -1.
    /// </summary>
    private float getTurnDirection(float start, float end)
    {
        if ((end - start) > 180.0f)
        {
           return -1.0f;
        }
        else if ((end - start) <= 180.0f && (end - start) > 0.0f)
        {
            return 1.0f;
        }
        else if ((end - start) < 0.0f && (end - start) >= -180.0f)
        {
            return -1.0f;
        }

        return 1.0f;
    }

    /// <summary>
    /// Wraps the difference into -180 to 180, so 170 to -170 gives +20.
    /// </summary>
    private float GetAngularDisplacement(float start, float end)
    {
        float delta = end - start;

        while (delta > 180.0f)
        {
            delta -= 360.0f;
        }

        while (delta < -180.0f)
        {
            delta += 360.0f;
        }

        return delta;
    }

    /// <summary>
    /// Uses 3.14 for pi, so the results differ slightly from exact conversions.
    /// </summary>
    float degreesToRadians(float degrees)
    {
        return degrees * 3.14f / 180.0f;
    }

    float DotProduct(Vector2 v1, Vector2 v2)
    {
        return v1.x * v2.x + v1.y * v2.y;
    }

    float CosDegrees(float degrees)
    {
        return Mathf.Cos(degreesToRadians(degrees));
    }

    float SinDegrees(float degrees)
    {
        return Mathf.Sin(degreesToRadians(degrees));
    }

    float CosRadians(float radians)
    {
        return Mathf.Cos(radians);
    }

    float SinRadians(float radians)
    {
        return Mathf.Sin(radians);
    }

    float doAngleCorrection(float angle)
    {
        while (angle > 180.0)
        {
            angle -= 360.0f;
        }

        while (angle < -180.0f)
        {
            angle += 360.0f;
        }

        return angle;
    }

    /// <summary>
    /// The heading comes from the z angle, mirrored when the shark is flipped to y 180. It also
    /// overwrites m_angle as a side effect.
    /// </summary>
    Vector2 GetNormalUnitVector()
    {
        m_angle = this.gameObject.transform.eulerAngles.z;

        if (this.gameObject.transform.eulerAngles.y == 180.0f)
        {
            m_angle = 180.0f - m_angle;
        }

        return new Vector2(CosDegrees(m_angle), SinDegrees(m_angle));
    }

    /// <summary>
    /// Turns the y rotation into a facing axis: 0 gives (1,0) and 180 gives roughly (-1,0). It also
    /// overwrites m_angle.
    /// </summary>
    Vector2 getNormalUnitVectorY()
    {
        m_angle = this.gameObject.transform.eulerAngles.y;

        return new Vector2(CosDegrees(m_angle), SinDegrees(m_angle));
    }

    Vector2 getPlayerPosition()
    {
        return new Vector2(Jami.transform.position.x, Jami.transform.position.y);
    }

    Vector2 getPosition()
    {
        return new Vector2(this.transform.position.x, this.transform.position.y);
    }

    /// <summary>
    /// Points from the shark to the player.
    /// </summary>
    Vector2 getDistanceVector()
    {
        return getPlayerPosition() - getPosition();
    }
}
