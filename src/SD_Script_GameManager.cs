using UnityEngine;

/// <summary>
/// Sits on the level's game-manager object and holds the pause state that the other scripts check.
/// </summary>
public class SD_Script_GameManager : MonoBehaviour
{
    public static SD_Script_GameManager Instance;

    public bool GameIsPaused;

    void Awake()
    {
        Instance = this;
    }

    public void PauseGame()
    {
        GameIsPaused = true;
    }

    public void UnpauseGame()
    {
        GameIsPaused = false;
    }
}
