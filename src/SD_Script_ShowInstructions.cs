using UnityEngine;

/// <summary>
/// Toggles the instruction canvas on each call; a missing canvas is ignored.
/// </summary>
public class SD_Script_ShowInstructions : MonoBehaviour
{
    public GameObject instructionCanvas;

    public void ShowOrHideInstructions()
    {
        if (instructionCanvas != null)
        {
            bool isActive = !instructionCanvas.activeSelf;
            instructionCanvas.SetActive(isActive);
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
