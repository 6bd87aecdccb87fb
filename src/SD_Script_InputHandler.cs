/*
 * Turns mouse and touch input into public state that other scripts read each frame. That state is
 * the mouse's world position while the primary button is down, and which screen half a single
 * touch is on. The just-tapped flags are true only on the first frame a touch lands on a half. The
 * held flags last until the touch ends or more fingers land.
 */
using UnityEngine;
using UnityEngine.UI;

public class SD_Script_InputHandler : MonoBehaviour
{
	public bool justTappedLeft;
	public bool justTappedRight;
	public bool tappedLeft;
	public bool tappedRight;
	public Vector2 m_touchPosition;	//NOTE: Jami Script reads this

	public Text debugText;

	private bool printOnDebugText;

	private float screenHeight;
	private float screenWidth;
	// Use this for initialization
	void Start()
	{
		screenHeight = Screen.height;
		screenWidth = Screen.width;

		if(debugText == null)
		{
			printOnDebugText = false;
		}
		else
		{
			printOnDebugText = true;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
        if (SD_Script_GameManager.Instance.GameIsPaused == true)
        {
            return;
        }

		justTappedLeft = false;
		justTappedRight = false;

        if (Input.GetMouseButton(0) == true)
        {
            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            m_touchPosition.x = mousePosition.x;
            m_touchPosition.y = mousePosition.y;
        }
        else
        {
            // Zero is the no-input value; the movement script skips steering when either
            // coordinate is zero.
            m_touchPosition.x = 0.0f;
            m_touchPosition.y = 0.0f;
        }

		// NOTE: we don't support multitouch when Jami is already on the touch!
		if(Input.touchCount == 1)
		{
			Vector2 tapPosition = Input.GetTouch(0).position;
			string debugTextString = "Last touch at " + tapPosition.ToString();

			// Screen width is cached at start, so the split point stays at the starting half-width
			// even if the screen resizes.
			if(tapPosition.x >= screenWidth / 2.0f)
			{
				if(tappedRight == false)
				{
					justTappedRight = true;
					debugTextString += "\nJust Tapped Right";
				}

				tappedRight = true;
				tappedLeft = false;
				debugTextString += "\nRight Tap";
			}
			else
			{
				if(tappedLeft == false)
				{
					justTappedLeft = true;
					debugTextString += "\nJust Tapped Left";
				}	

				tappedLeft = true;
				tappedRight = false;
				debugTextString += "\nLeft Tap";
			}

			if(printOnDebugText == true)
			{
				debugText.text = debugTextString;
			}
		}
		else
		{
			tappedRight = false;
			tappedLeft = false;
		}
	}
}
