/*
 * Handles the main menu buttons (new run, continue, quit), keeping the speedrun timer in step with
 * each.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour
{
    [SerializeField] private string firstLevel = "Level_1";
    private SceneLoaderScript sceneLoaderScript;
    private MenuController menuController;
    private SpeedrunController speedrunController;
    private FastModeController fastModeController;

    private void Awake()
    {
        sceneLoaderScript = GameObject.Find("Scene Loader").GetComponent<SceneLoaderScript>();
        menuController = GameObject.Find("Menu Manager").GetComponent<MenuController>();
        
        GameObject container = GameObject.FindWithTag("Persistent Container");
        speedrunController = container.GetComponent<SpeedrunController>();
        fastModeController = container.GetComponent<FastModeController>();

        menuController.ResetButtonMarker();
    }

    public void Exit()
    {
        // save time
        speedrunController.SaveTimerToMemory();
        
        Debug.Log("Quitting game.");
        Application.Quit();
    }

    public void Play()
    {
        // A new run zeroes and starts the timer and clears fast mode and camera noclip before
        // loading the first level.
        speedrunController.ResetTimer();
        speedrunController.StartTimer();

        fastModeController.ResetFastMode();
        PlayerPrefs.SetInt("camera noclip", 0);

        // The coroutine is started by name on the scene loader, so it runs on that object.
        sceneLoaderScript.StartCoroutine("LoadSceneAsync", firstLevel);
    }

    public void Continue()
    {
        // Does nothing without a saved level; unlike Play, it starts the timer again without
        // resetting it.
        if (PlayerPrefs.HasKey("current level"))
        {
            speedrunController.StartTimer();
            
            string targetLevel = PlayerPrefs.GetString("current level");
            sceneLoaderScript.StartCoroutine("LoadSceneAsync", targetLevel);
        }
    }
}
