/*
 * Button handlers: four methods load scenes by name, and LoadGame only writes a log message.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SD_Script_StartButton : MonoBehaviour
{

    public void LoadGame()
    {
        Debug.Log("Game Loaded!");
    }

    public void LoadMazeLevel()
    {
        SceneManager.LoadScene("PoCG_Example_Level_Maze");
    }

    public void LoadLinearLevel()
    {
        SceneManager.LoadScene("PoCG_Example_Level_Linear");
    }

    public void LoadMenu()
    {
        SceneManager.LoadScene("Start Menu");
    }

    public void LoadTutorialLevel()
    {
        SceneManager.LoadScene("Tutorial_Level_VS");
    }

}
