/*
 * Patrols an enemy horizontally, reversing direction when its timer runs out and then every four
 * seconds, and stops while paused.
 */
using UnityEngine;

public class SD_Script_EnemyMovement : MonoBehaviour
{
	public float time;
	public float speed;
	
	void Start()
	{
	}

	void Update()
	{
        if (SD_Script_GameManager.Instance.GameIsPaused == true)
        {
            return;
        }

		transform.Translate(Vector3.left * speed * Time.deltaTime);
		time -= Time.deltaTime;
		if (time < 0f)
		{
			speed *= -1f;
			time = 4f;
		}
	}
}
