using UnityEngine;

public class SD_Script_JamiMovement : MonoBehaviour
{
	public float m_force = 1.0f;
	public float m_rotationDeltaInDegrees = 2.0f;
	public GameObject gameManager;

	private float m_rotationDirection = 1.0f;
	private float m_angle;
	private bool m_rotationInProgress;
	private float m_finalAngle;
	private float m_startAngle;
	private float m_defaultGravityScale;

	private float m_currentLerpFactor;
	
	private Rigidbody2D rb;

	private bool m_rotationOnProgress;
	private Vector2 m_orientationVector;
	private Vector2 m_velocity;
	private Vector2 savedVelocity;
	private float savedAngularVelocity; 
	
	void Start()
	{
		rb = GetComponent<Rigidbody2D>();
		m_defaultGravityScale = rb.gravityScale;
	}

	void Update()
	{
		// Adding 90 to z gives the sprite's facing as its local up axis.
		m_orientationVector.x = CosDegrees(gameObject.transform.eulerAngles.z + 90.0f);
        m_orientationVector.y = SinDegrees(gameObject.transform.eulerAngles.z + 90.0f);

		if(SD_Script_GameManager.Instance.GameIsPaused == true)
		{
			OnPauseGame();
			return;
		}

		// Runs every frame when not paused; only the first frame after a pause restores the motion.
		OnResumeGame();

		Vector2 touchPosition = gameManager.GetComponent<SD_Script_InputHandler>().m_touchPosition;
		Vector2 jamiPosition = transform.position;

		Vector2 touchNormalizedJamiVector = (touchPosition - jamiPosition).normalized;

        // HACK: This helps eliminates some problem with the events this is listening for
        if (touchPosition.x != 0.0f && touchPosition.y != 0.0f)
        {
            // Get the angle in degrees of the axis defined from " Jami -> Pointed Position " 
            m_finalAngle = Mathf.Atan2(touchNormalizedJamiVector.y, touchNormalizedJamiVector.x) / (Mathf.PI / 180.0f);
            m_angle = gameObject.transform.eulerAngles.z;

            // 5 degree angle correction
            if (DotProduct(touchNormalizedJamiVector, m_orientationVector.normalized) < CosDegrees(5.0f))
            {
                // Takes 90 off to go from the world angle back to the sprite's z rotation, because
                // the sprite faces its local up.
                m_finalAngle -= 90.0f;
                m_finalAngle = doAngleCorrection(m_finalAngle);
                m_angle = doAngleCorrection(m_angle);
                float angularDisplacement = GetAngularDisplacement(m_angle, m_finalAngle);
                float direction = getTurnDirection(m_angle, m_finalAngle);
                float displacement = direction * m_rotationDeltaInDegrees;

                // this helps with oscillations over small angle differences
                if (direction > 0 && displacement > angularDisplacement)
                {
                    displacement = angularDisplacement;
                }
                if (direction < 0 && displacement < angularDisplacement)
                {
                    displacement = angularDisplacement;
                }
				
                m_angle += displacement;
                transform.eulerAngles = new Vector3(0, 0, m_angle);
                
            }
            else
            {
                rb.AddForce(touchNormalizedJamiVector * m_force);
            }
        }
		
	}

	Vector2 getPositionVector()
	{
		return new Vector2(transform.position.x, transform.position.y);
	}

	// HACK: Make this simple & crisp! It is super bug prone!
	float getTurnDirection(float start, float end)
	{
		// counter-clockwise rotation
		if (end - start > 180)
		{
			return -1.0f;
		}
		// clockwise rotation
		else if (end - start <= 180 &&
			end - start > 0)
		{
			return 1.0f;
		}
		// clockwise rotation
		else if (end - start < 0 &&
			end - start >= -180)
		{
			return -1.0f;
		}
		// counter-clockwise rotation
		else
		{
			return 1.0f;
		}
	}

	// HACK: Second Misleading name business
	float GetAngularDisplacement(float start, float end)
	{
		// range [-180, 180]
		float angularDisplacement = end - start;
		
		while(angularDisplacement > 180)
			angularDisplacement -= 360;

		while(angularDisplacement < -180)
			angularDisplacement += 360;

		return angularDisplacement;
	}

    void OnPauseGame()
    {
        // Already paused: the velocity is zeroed now, so keep the one saved on the first paused frame.
        if (rb.isKinematic)
            return;
        savedVelocity = rb.velocity;
        savedAngularVelocity = rb.angularVelocity;

        rb.velocity = Vector2.zero;
        // Kinematic stops physics from moving the body while paused; the velocity is stored so it
        // can be pushed back on resume.
        rb.isKinematic = true;
    }

    void OnResumeGame()
    {
        if (!rb.isKinematic)
            return;
        rb.isKinematic = false;
        // Puts the saved velocity back as it was, once.
        rb.velocity = savedVelocity;
        rb.angularVelocity = savedAngularVelocity;
    }

    float degreesToRadians(float degrees)
    {
        return degrees * 3.14f / (180.0f);
    }

    private float DotProduct(Vector2 v1, Vector2 v2)
    {
        return (v1.x * v2.x + v1.y * v2.y);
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
