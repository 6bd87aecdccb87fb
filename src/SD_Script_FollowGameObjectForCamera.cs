/*
 * Centres this object on a target in x and y while keeping its own z, either snapping each frame
 * or easing toward the target.
 */
using UnityEngine;

public class SD_Script_FollowGameObjectForCamera : MonoBehaviour 
{
	public GameObject followMe;
	public bool lerpDelayEnabled = true;
	public float followSpeed = 2f;
	
	void Start ()
	{
	}
	

	void Update ()
	{
        if (SD_Script_GameManager.Instance.GameIsPaused == true)
        {
            return;
        }

		if(followMe != null)
		{
            Vector3 position = new Vector3(followMe.transform.position.x, followMe.transform.position.y, transform.position.z);
			
			// NOTE: Intentional Delayed Camera Movement
			if(lerpDelayEnabled == true)
			{
				// Speed 2 at 60 fps closes about 3% of the remaining gap each frame.
				transform.position = Vector3.Lerp(transform.position, position, followSpeed * Time.deltaTime);
			}
			// NOTE: Camera stuck to Jami
			else
			{
                transform.position = position;
            }
		}
	}
}
