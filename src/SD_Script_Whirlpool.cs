/*
 * Spins a whirlpool by m_angularSpeed degrees every frame, so it spins faster at higher frame
 * rates. When the player collides with it, it pushes the player's Rigidbody2D.
 */
using UnityEngine;

public class SD_Script_Whirlpool : MonoBehaviour
{

    public bool m_throwBackBehaviourEnabled = true;
    public float m_force = 300.0f;
    public float m_angularSpeed = 5.0f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        float angleRot = this.transform.eulerAngles.z;
        this.transform.eulerAngles = new Vector3(0.0f, 0.0f, angleRot + m_angularSpeed);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // Points from the player to the centre; the conversion to Vector2 drops z.
            Vector2 towardsCentre = this.gameObject.transform.position - collision.gameObject.transform.position;
            Rigidbody2D rb = collision.gameObject.GetComponent<Rigidbody2D>();

            towardsCentre = towardsCentre.normalized;

            if (m_throwBackBehaviourEnabled)
            {

                // Throw-back pushes the player straight away from the centre.
                rb.AddForce(-towardsCentre * m_force);
            }
            else
            {
                // Otherwise the vertical part is mirrored: a direction of (0.6,0.8) becomes
                // (0.6,-0.8), times m_force 300.
                towardsCentre.y = -towardsCentre.y;
                rb.AddForce(towardsCentre * m_force);
            }

        }
    }
}
