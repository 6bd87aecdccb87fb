/*
 * Picks the player's swim and hurt clips from the colour of the last baby touched, starting with
 * white, and plays them on collision.
 */
using UnityEngine;

public class SD_Script_JamiAnimations : MonoBehaviour 
{
	public float m_OrigCollisionDelayInSeconds = 2.0f;
	public float m_timeToLiveOfCollisionAnimation = 0.5f;

	private Animator m_animator;
	private string m_color;
	private float m_currentTimeinSeconds;
	private bool m_isCollisionOccured;
	private float m_lastCollisionTime;
	private float m_collisionDelayInSeconds;
	private string COLOR_GREEN = "Green", COLOR_BLUE = "Blue", COLOR_YELLOW = "Yellow", COLOR_WHITE = "White";
	
	void Start () 
	{
		m_animator = GetComponent<Animator>();
		m_collisionDelayInSeconds = 0.0f;
		m_color = COLOR_WHITE;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		GameObject collidedWith = collision.gameObject;
		Debug.Log("Collided with222 " + collidedWith.tag);

		if(collidedWith.tag == "Collectible")
		{
			if(collidedWith.name == "Blue baby")
				m_color = COLOR_BLUE;
			if(collidedWith.name == "Yellow baby")
				m_color = COLOR_YELLOW;
			if(collidedWith.name == "Green baby")
				m_color = COLOR_GREEN;

			// Clip names are built from the colour; for example, the blue baby plays
			// Jami_Swim_Blue. A collectible with another name replays the current colour's swim
			// clip.
			m_animator.Play("Jami_Swim_" + m_color);
		}


		if(collidedWith.tag == "Eel" || collidedWith.tag == "Shark" ||
			collidedWith.tag == "Spikes" || collidedWith.tag == "AnglerFish")
		{
			m_isCollisionOccured = true;
			m_animator.Play ("Jami_Hurt_" + m_color); 
		}
	}
}
