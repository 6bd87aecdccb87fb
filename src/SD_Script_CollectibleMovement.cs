/*
 * Bobs a collectible up and down: a random speed and first half-period are chosen on wake, then
 * the direction flips every second while the game isn't paused.
 */
using System;
using UnityEngine;

public class SD_Script_CollectibleMovement : MonoBehaviour
{
	public float time;
	public float speed;
	
	void Awake()
	{
		speed = UnityEngine.Random.Range(0.0f, 0.3f);
		time = UnityEngine.Random.Range(0.0f, 0.5f);
	}

	void Update()
	{
        if (SD_Script_GameManager.Instance.GameIsPaused == true)
        {
            return;
        }

		transform.Translate(Vector3.up * speed * Time.deltaTime);
		time -= Time.deltaTime;
		if (time < 0f)
		{
			speed *= -1f;
			time = 1f;
		}
	}
}
