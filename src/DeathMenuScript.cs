/*
 * Handles the death menu's Give Up and Retry buttons. Each one does nothing until the
 * DeathScreenController on the parent has finished its fade-in. Then it asks the Scene Loader to
 * load "MainMenu" or to reload the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeathMenuScript : MonoBehaviour
{
    private SceneLoaderScript sceneLoaderScript;
    private DeathScreenController deathScreenController;
    private SpeedrunController speedrunController;

    private void Awake()
    {
        sceneLoaderScript = GameObject.Find("Scene Loader").GetComponent<SceneLoaderScript>();
        deathScreenController = transform.parent.GetComponent<DeathScreenController>();
        speedrunController = GameObject.FindWithTag("Persistent Container").GetComponent<SpeedrunController>();
    }

    public void GiveUp()
    {
        if(!deathScreenController.HasFinishedPlaying())
            return;

        sceneLoaderScript.StartCoroutine("LoadSceneAsync", "MainMenu");
    }

    public void Retry()
    {
        if(!deathScreenController.HasFinishedPlaying())
            return;

        // Retry restarts the speedrun timer on the persistent container before reloading the
        // level; Give Up does not.
        speedrunController.StartTimer();

        string levelToLoadName = SceneManager.GetActiveScene().name;
        sceneLoaderScript.StartCoroutine("LoadSceneAsync", levelToLoadName);
    }
}
