/*
 * Shakes a camera transform after enableScreenShake is called. On each unpaused frame it adds a
 * random offset to the camera, until m_shakeDuration runs out. It then restores the saved position
 * and the starting duration. Nothing shakes unless m_globalScreenShake is true.
 */
using UnityEngine;

public class SD_Script_Screenshake : MonoBehaviour {

    public float m_shakeDuration = 0.5f;
    public float m_shakeAmount = 0.5f;
    public float m_reductionAmount = 1.0f;

    public bool m_globalScreenShake;
    public Transform m_camTransform;

    private Vector3 m_originalCameraPos;
    private bool m_enableShake = false;
    private float m_originalShakeDuration;

    void Start () {
        m_originalShakeDuration = m_shakeDuration;
    }
	
    public void enableScreenShake()
    {
        m_originalCameraPos = m_camTransform.localPosition;
        m_enableShake = true;
    }

	void Update () 
    {
        if (SD_Script_GameManager.Instance.GameIsPaused)
            return;

        if (m_enableShake && m_globalScreenShake)
		{
			if (m_shakeDuration > 0f)
			{
                // Each offset is added to the already shaken position, so offsets build up until
                // the saved position is restored.
                m_camTransform.localPosition = m_camTransform.localPosition + m_shakeAmount * Random.insideUnitSphere;
                // With m_reductionAmount 1 and a duration of 0.5, the shake lasts about half a
                // second of unpaused time.
                m_shakeDuration -= Time.deltaTime * m_reductionAmount;
			}
			else
			{
                m_shakeDuration = m_originalShakeDuration;
                m_camTransform.localPosition = m_originalCameraPos;
                m_enableShake = false;
			}
		}
	}
}
