/*
 * Loads a scene asynchronously behind a black panel, silencing music during the load and starting
 * area music once it finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoaderScript : MonoBehaviour
{
    [SerializeField] private BlackPanelController blackPanelController;
    private MusicPlayerScript musicPlayerScript;

    private void Awake()
    {
        musicPlayerScript = GameObject.FindWithTag("Music Player").GetComponent<MusicPlayerScript>();
    }

    public IEnumerator LoadSceneAsync(string sceneName){
        blackPanelController.Display();
        musicPlayerScript.SilenceAllMusic();
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);
        Debug.Log("Loading scene: "+sceneName);

		// Polls once per frame until the load completes.
		while(!asyncLoad.isDone){
			yield return null;
		}
        blackPanelController.Hide();
        musicPlayerScript.PlayAreaMusic();
	}

    public void ReturnToMainMenu()
    {
        // The coroutine runs on this component, started by name.
        StartCoroutine("LoadSceneAsync","MainMenu");
    }
}
