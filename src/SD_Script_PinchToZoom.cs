using UnityEngine;

public class SD_Script_PinchToZoom : MonoBehaviour
{
    /// <summary>
    /// orthographicSize is half the view height in world units, so larger values show more.
    /// </summary>
    public float orthoZoomSpeed = 0.1f;        // The rate of change of the orthographic size in orthographic mode.
    /// <summary>
    /// Zoom-in limit; the ortho size is never below this.
    /// </summary>
    public float zoomInUptoOrtho = 14.0f;
    public float pauseGameAtOrtho = 16.0f;
    public float zoomOutUptoOrtho = 30.0f;

    public float perspectiveZoomSpeed = 0.1f;  // The rate of change of the field of view in perspective mode.
    public float zoomInUptoFieldOfView = 20.0f;
    public float pauseGameAtFOV = 40.0f;
    public float zoomOutUptoFieldOfView = 100.0f;

    /// <summary>
    /// Only exactly two touches act; one or three touches leave zoom and pause state unchanged.
    /// </summary>
    void Update()
    {
        // If there are two touches on the device...
        if (Input.touchCount == 2)
        {
            // Store both touches.
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            // Find the position in the previous frame of each touch.
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            // Find the magnitude of the vector (the distance) between the touches in each frame.
            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // Find the difference in the distances between each frame.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

            // If the camera is orthographic...
            if (Camera.main.orthographic)
            {
                // ... change the orthographic size based on the change in distance between the touches.
                Camera.main.orthographicSize += deltaMagnitudeDiff * orthoZoomSpeed;

                // Keep the orthographic size within the zoom limits.
                Camera.main.orthographicSize = Mathf.Clamp(Camera.main.orthographicSize, zoomInUptoOrtho, zoomOutUptoOrtho);

                // Pause follows zoom: above pauseGameAtOrtho play pauses, at or below it play
                // resumes, so pinching back in unpauses. This must stay between the clamp limits
                // to have any effect.
                if (Camera.main.orthographicSize > pauseGameAtOrtho)
                    SD_Script_GameManager.Instance.PauseGame();
                else
                    SD_Script_GameManager.Instance.UnpauseGame();

            }
            else
            {
                // Otherwise change the field of view based on the change in distance between the touches.
                Camera.main.fieldOfView += deltaMagnitudeDiff * perspectiveZoomSpeed;

                // Keep the field of view within the zoom limits.
                Camera.main.fieldOfView = Mathf.Clamp(Camera.main.fieldOfView, zoomInUptoFieldOfView, zoomOutUptoFieldOfView);

                // Same rule for a perspective camera, using pauseGameAtFOV.
                if (Camera.main.fieldOfView > pauseGameAtFOV)
                    SD_Script_GameManager.Instance.PauseGame();
                else
                    SD_Script_GameManager.Instance.UnpauseGame();
            }
        }
    }
}
