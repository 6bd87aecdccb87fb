/*
 * Changes a light when this object's 2D collider touches objects named as coloured babies; the
 * collision handler picks the colour, and Update copies it onto the light each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class AC_Jami_Light_Change : MonoBehaviour
{
	public Light jamiLight;
	public float angleValue;
	public float intensityValue;
	public float rangeValue;
	public Color jamiLightColor = Color.white;

	// Update is called once per frame
	void Update ()
	{
		jamiLight.color = jamiLightColor;
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		GameObject collidedWith = collision.gameObject;
		
		if (collidedWith.name == "Yellow baby")
		{
			// Each contact adds again, so repeated hits keep widening and brightening the light
			// with no upper limit.
			jamiLight.spotAngle += angleValue;
			jamiLight.intensity += intensityValue;
			jamiLightColor = Color.yellow;
		}

		if (collidedWith.name == "Green baby")
		{
			jamiLightColor = Color.green;
			jamiLight.intensity += intensityValue;
		}
		
		if (collidedWith.name == "Blue baby")
		{
			jamiLight.spotAngle += angleValue;
			jamiLight.intensity += intensityValue;
			jamiLightColor = Color.cyan;
		}

	}
}
