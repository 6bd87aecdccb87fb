/*
 * Makes a fish lunge along its facing direction when the player object is near and inside a cone
 * around that direction, then swim backwards until it has covered the distance back to its spawn.
 * Update rebuilds the facing vector from the transform's Euler angles each frame and tests the
 * cone with a dot product. It then runs an attack, go-back and idle state machine, measuring
 * progress by summing per-frame step lengths.
 */
using UnityEngine;

public class SD_Script_AnglerFish : MonoBehaviour
{
    public GameObject Jami;

    public float m_attackDistance = 10.0f; // how near the player must come, and how far the fish lunges
    public float m_attackVelocity = 3.0f;
    public float angleRange = 30.0f; // angle of range which should be used

    float m_angle; // angle of the fish
    private AnglerFishState state;

    private float m_attackDistanceCovered; // how far the fish has travelled during an attack or the go-back
    private float m_goBackDistance; // how far the fish should go back after the attack
    private float startX;
    private float startY;

    // Use this for initialization
    void Start()
    {
        startX = transform.position.x;
        startY = transform.position.y;
        m_angle = transform.eulerAngles.z;
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 jamiPosition = new Vector2(Jami.transform.position.x, Jami.transform.position.y);

        Vector2 fishPosition = new Vector2(transform.position.x, transform.position.y);
        Vector2 jamiFromFish = jamiPosition - fishPosition; // this is not a unit vector!

        // attack
        if (DotProduct(jamiFromFish.normalized, getNormalUnitVector()) > CosDegrees(angleRange)
            && jamiFromFish.magnitude < m_attackDistance)
        {
            // The cone test compares the cosine of the angle between the facing and the target
            // against the cosine of angleRange. For example, with 30 degrees, a target 20 degrees
            // off axis gives about 0.94 > 0.87, and at 9 units it also passes the 10-unit limit.
            // Entering this branch again resets the covered distance, so the lunge restarts while
            // the player stays in view.
            state = AnglerFishState.ATTACK;
            m_attackDistanceCovered = 0.0f;
        }

        // the action
        switch (state)
        {
            case AnglerFishState.ATTACK:
                Vector2 displacement = m_attackVelocity * getNormalUnitVector() * Time.deltaTime;
                transform.position = transform.position + new Vector3(displacement.x, displacement.y, 0.0f);

                m_attackDistanceCovered += displacement.magnitude;

                // Once the summed path exceeds the attack distance, the state switches to GOBACK
                // and the return length is measured as the straight-line distance from spawn,
                // using the position read before this frame's step.
                if (m_attackDistanceCovered > m_attackDistance)
                {
                    state = AnglerFishState.GOBACK;
                    m_attackDistanceCovered = 0.0f;

                    Vector2 startPositionVector = new Vector2(startX, startY);

                    m_goBackDistance = (fishPosition - startPositionVector).magnitude;
                }

                break;

            case AnglerFishState.GOBACK:

                // The fish retreats along the reversed facing vector at attack speed, reusing the
                // covered-distance counter zeroed at the switch.
                Vector2 backDisplacement = m_attackVelocity * -1.0f * getNormalUnitVector() * Time.deltaTime;
                transform.position = transform.position + new Vector3(backDisplacement.x, backDisplacement.y, 0.0f);

                m_attackDistanceCovered += backDisplacement.magnitude;

                if (m_attackDistanceCovered > m_goBackDistance)
                {
                    state = AnglerFishState.IDLE;
                    m_goBackDistance = 0.0f;
                    m_attackDistanceCovered = 0.0f;
                }

                break;
        }

    }

    /// <summary>
    /// Rebuilds the facing angle from the transform. With y at 0, a nonzero z is shifted 180
    /// degrees into the opposite half-turn. With y at 180, z gets plus 90, or minus 90 and a wrap
    /// when z is past 180. Any other y keeps the wrapped previous angle.
    /// </summary>
    Vector2 getNormalUnitVector()
    {
        m_angle = doAngleCorrection(m_angle);

        // HACK: Jeez! What a hack!
        // Determines the direction that the fish is facing 
        if (gameObject.transform.eulerAngles.y == 0.0f)
        {
            if (gameObject.transform.eulerAngles.z > 180.0f)
            {
                m_angle = gameObject.transform.eulerAngles.z + 180.0f;
            }
            else if (gameObject.transform.eulerAngles.z > 0.0f)
            {
                m_angle = gameObject.transform.eulerAngles.z - 180.0f;
            }
        }
        else if (gameObject.transform.eulerAngles.y == 180.0f)
        {
            // facing the right side
            m_angle = gameObject.transform.eulerAngles.z + 90.0f;
            if(gameObject.transform.eulerAngles.z < 0.0f || gameObject.transform.eulerAngles.z > 180.0f)
            {
                m_angle = doAngleCorrection(gameObject.transform.eulerAngles.z - 90.0f);
            }
        }

        return new Vector2(CosDegrees(m_angle), SinDegrees(m_angle));
    }

    float CosDegrees(float degrees)
    {
        return Mathf.Cos(degreesToRadians(degrees));
    }
    float SinDegrees(float degrees)
    {
        return Mathf.Sin(degreesToRadians(degrees));
    }

    float degreesToRadians(float degrees)
    {
        return degrees * 3.14f / (180.0f);
    }

    private float DotProduct(Vector2 v1, Vector2 v2)
    {
        return (v1.x * v2.x + v1.y * v2.y);
    }

    float doAngleCorrection(float angle)
    {
        while(angle > 180.0f)
        {
            angle -= 360.0f;
        }

        while(angle < -180.0f)
        {
            angle += 360.0f;
        }

        return angle;
    }
}
