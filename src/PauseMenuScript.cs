using UnityEngine;
using UnityEngine.InputSystem;
using TMPro;

/// <summary>
/// Gives buttons on the pause menu functionality to call other event-wide functions, such as:
///     - Continuing the level
///     - Exiting to the main menu
/// </summary>
public class PauseMenuScript : MonoBehaviour
{
    private SceneLoaderScript sceneLoaderScript;
    private PauseScreenController pauseScreenController;
    private SpeedrunController speedrunController;
    private FastModeController fastModeController;
    private UITextboxController fastModeText;

    /// <summary>
    /// Sets sceneLoaderScript and the other controllers.
    /// </summary>
    void Awake()
    {
        sceneLoaderScript = GameObject.Find("Scene Loader").GetComponent<SceneLoaderScript>();
        pauseScreenController = transform.parent.GetComponent<PauseScreenController>();
        GameObject persistentObject = GameObject.FindWithTag("Persistent Container");
        speedrunController = persistentObject.GetComponent<SpeedrunController>();
        fastModeController = persistentObject.GetComponent<FastModeController>();
        // The button label path must match the pause menu hierarchy or Awake fails.
        fastModeText = transform.Find("Fast Mode Button/Text (TMP)").GetComponent<UITextboxController>();

        // Sets the label at start so it matches the saved setting.
        UpdateFastButtonText();
    }

    public void Continue()
    {
        // Ignored until the fade-in finishes, so a hide cannot overlap a display.
        if (pauseScreenController.HasFinishedPlaying()) pauseScreenController.Hide();
    }

    /// <summary>
    /// Loads the main menu scene.
    /// </summary>
    public void QuitLevel()
    {
        if (pauseScreenController.HasFinishedPlaying())
        {
            // Time scale is restored before loading, since the pause set it to 0 and the hide fade
            // never runs here.
            Time.timeScale = 1;
            sceneLoaderScript.StartCoroutine("LoadSceneAsync", "MainMenu");
        }
    }

    /// <summary>
    /// Toggles fast mode, changes the text for the fast mode button.
    /// </summary>
    public void FastMode()
    {
        fastModeController.ToggleFastMode();
        UpdateFastButtonText();
    }

    private void UpdateFastButtonText()
    {
        // With no saved key the label keeps whatever text it has in the scene.
        if (PlayerPrefs.HasKey("fast mode"))
        {
            // Stored 0 means off and any other value means on.
            if (PlayerPrefs.GetInt("fast mode") == 0) fastModeText.ChangeText("Fast Mode: Off");
            else fastModeText.ChangeText("Fast Mode: On");
        }
    }
}
