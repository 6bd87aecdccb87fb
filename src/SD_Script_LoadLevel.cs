/*
 * Loads the scene named Level_Prototype when LoadMainLevel is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SD_Script_LoadLevel : MonoBehaviour
{
    public void LoadMainLevel()
    {
        SceneManager.LoadScene("Level_Prototype");
    }
}
