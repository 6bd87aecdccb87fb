using UnityEngine;
using UnityEngine.SceneManagement;

public class SD_Script_WinScreen : MonoBehaviour
{

    // Use this for initialization
    public void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Scene names must match scenes in the build settings.
    /// </summary>
    public void LoadTutorialLevel()
    {
        SceneManager.LoadScene("Tutorial_Level_VS");
    }

    public void LoadStartMenu()
    {
        SceneManager.LoadScene("Start Menu");
    }

}
