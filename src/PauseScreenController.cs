using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.PlayerLoop;
using TMPro;

/// <summary>
/// Displays the pause screen with an animation, stops the speedrun timer, then hides the screen with a reverse animation.
/// </summary>
public class PauseScreenController : MonoBehaviour
{
    private MenuController pauseMenuController;
    /// <summary>
    /// Fades use unscaled time so they still run while the game is paused.
    /// </summary>
    [SerializeField] private float displayTime = 0.3f; // Time it takes to fade into view.
    [SerializeField] private float hideTime = 0.3f;    // Time it takes to fade out of view.

    private float timer;
    /// <summary>
    /// Alpha is on a 0..255 scale: byte for text, divided by 255 for Image colors.
    /// </summary>
    private float alpha;
    private bool hasFinishedDisplaying;
    private bool isBeingDisplayed;

    TextMeshProUGUI pauseText;
    GameObject pauseMenu;
    Image continueButtonImage;
    Image quitLevelButtonImage;
    Image fastModeButtonImage;
    Image buttonMarkerImage;
    TextMeshProUGUI continueText;
    TextMeshProUGUI quitLevelText;
    TextMeshProUGUI fastModeText;
    SpeedrunController speedrunController;

    // Called whenever this object initializes.
    void Awake()
    {
        pauseMenuController = GameObject.Find("Pause Menu Manager").GetComponent<MenuController>();

        // Gets components.
        pauseText = transform.Find("Pause Text").GetComponent<TextMeshProUGUI>();
        // The pause text starts hidden and has its alpha set only during the fades.
        pauseText.gameObject.SetActive(false);
        pauseMenu = transform.Find("Pause Menu").gameObject;
        continueButtonImage = pauseMenu.transform.Find("Continue Button").GetComponent<Image>();
        quitLevelButtonImage = pauseMenu.transform.Find("Quit Level Button").GetComponent<Image>();
        fastModeButtonImage = pauseMenu.transform.Find("Fast Mode Button").GetComponent<Image>();
        buttonMarkerImage = pauseMenu.transform.Find("Selected Marker").GetComponent<Image>();

        // Sets alpha values to zero.
        continueButtonImage.color = new Color(continueButtonImage.color.r, continueButtonImage.color.g, continueButtonImage.color.b, alpha);
        quitLevelButtonImage.color = new Color(quitLevelButtonImage.color.r, quitLevelButtonImage.color.g, quitLevelButtonImage.color.b, alpha);
        fastModeButtonImage.color = new Color(fastModeButtonImage.color.r, fastModeButtonImage.color.g, fastModeButtonImage.color.b, alpha);
        buttonMarkerImage.color = new Color(buttonMarkerImage.color.r, buttonMarkerImage.color.g, buttonMarkerImage.color.b, alpha);

        continueText = continueButtonImage.transform.Find("Text (TMP)").GetComponent<TextMeshProUGUI>();
        quitLevelText = quitLevelButtonImage.transform.Find("Text (TMP)").GetComponent<TextMeshProUGUI>();
        fastModeText = fastModeButtonImage.transform.Find("Text (TMP)").GetComponent<TextMeshProUGUI>();

        continueText.faceColor = new Color32(continueText.faceColor.r, continueText.faceColor.g, continueText.faceColor.b, (byte)alpha);
        quitLevelText.faceColor = new Color32(quitLevelText.faceColor.r, quitLevelText.faceColor.g, quitLevelText.faceColor.b, (byte)alpha);
        fastModeText.faceColor = new Color32(fastModeText.faceColor.r, fastModeText.faceColor.g, fastModeText.faceColor.b, (byte)alpha);
    }

    /// <summary>
    /// Public function called to display this object. Starts the DisplayCoroutine.
    /// </summary>
    public void Display()
    {
        // Ignores repeat requests while shown or fading in, so the timer is not saved twice.
        if (!isBeingDisplayed)
        {
            // Freezes gameplay; only HideCoroutine or QuitLevel sets it back to 1.
            Time.timeScale = 0;

            // Finds and starts speedrunController functions for timer functionality.
            speedrunController = GameObject.FindWithTag("Persistent Container").GetComponent<SpeedrunController>();
            speedrunController.StopTimer();
            speedrunController.SaveTimerToMemory();
            // Timer restarts in HideCoroutine().

            hasFinishedDisplaying = false;
            isBeingDisplayed = true;
            timer = 0;
            StartCoroutine("DisplayCoroutine");
        }
    }

    /// <summary>
    /// Runs the timer, then interpolates the alpha values of all UI elements with a cubic ease-out.
    /// </summary>
    private IEnumerator DisplayCoroutine()
    {
        // Enables objects.
        pauseText.gameObject.SetActive(true);
        pauseMenu.SetActive(true);
        while (timer < displayTime)
        {
            timer += Time.unscaledDeltaTime;

            // Sets the alpha value for all items.
            float progress = 1 - Mathf.Pow(1 - timer / displayTime, 3); // Cubed ease-out.
            // Peaks at 230 of 255, leaving the overlay slightly see-through.
            alpha = Mathf.Lerp(0, 230, progress);
            pauseText.faceColor = new Color32(pauseText.faceColor.r, pauseText.faceColor.g, pauseText.faceColor.b, (byte)alpha);
            continueButtonImage.color = new Color(continueButtonImage.color.r, continueButtonImage.color.g, continueButtonImage.color.b, alpha / 255);
            quitLevelButtonImage.color = new Color(quitLevelButtonImage.color.r, quitLevelButtonImage.color.g, quitLevelButtonImage.color.b, alpha / 255);
            fastModeButtonImage.color = new Color(fastModeButtonImage.color.r, fastModeButtonImage.color.g, fastModeButtonImage.color.b, alpha / 255);
            continueText.faceColor = new Color32(continueText.faceColor.r, continueText.faceColor.g, continueText.faceColor.b, (byte)alpha);
            quitLevelText.faceColor = new Color32(quitLevelText.faceColor.r, quitLevelText.faceColor.g, quitLevelText.faceColor.b, (byte)alpha);
            fastModeText.faceColor = new Color32(fastModeText.faceColor.r, fastModeText.faceColor.g, fastModeText.faceColor.b, (byte)alpha);
            // The last step can pass displayTime, so progress can go past 1 and alpha past 230.
            yield return null;
        }
        // The marker is only shown once the fade ends, after the buttons are visible.
        buttonMarkerImage.color = new Color(buttonMarkerImage.color.r, buttonMarkerImage.color.g, buttonMarkerImage.color.b, 255);
        // Resets the selection to the first button before input is enabled.
        pauseMenuController.ResetButtonMarker();
        pauseMenuController.Enable();

        hasFinishedDisplaying = true;
        isBeingDisplayed = true;
    }

    /// <summary>
    /// Public function called to hide this object. Starts the HideCoroutine.
    /// </summary>
    public void Hide()
    {
        // Clearing this first makes Continue and QuitLevel ignore input during the fade-out.
        hasFinishedDisplaying = false;
        pauseMenuController.Disable();

        buttonMarkerImage.color = new Color(buttonMarkerImage.color.r, buttonMarkerImage.color.g, buttonMarkerImage.color.b, 0f);
        timer = 0;
        StartCoroutine("HideCoroutine");
    }

    /// <summary>
    /// Runs the timer, then interpolates the alpha values of all UI elements with a cubic ease-out. Disables itself when finished.
    /// </summary>
    private IEnumerator HideCoroutine()
    {
        while (timer < hideTime)
        {
            timer += Time.unscaledDeltaTime;

            // Sets the alpha value for all items.
            float progress = 1 - Mathf.Pow(1 - timer / hideTime, 3); // Cubed ease-out.
            // The same ease-out runs in reverse: the fade is quickest at first and slows toward 0.
            alpha = Mathf.Lerp(230, 0, progress);
            pauseText.faceColor = new Color32(pauseText.faceColor.r, pauseText.faceColor.g, pauseText.faceColor.b, (byte)alpha);
            continueButtonImage.color = new Color(continueButtonImage.color.r, continueButtonImage.color.g, continueButtonImage.color.b, alpha / 255);
            quitLevelButtonImage.color = new Color(quitLevelButtonImage.color.r, quitLevelButtonImage.color.g, quitLevelButtonImage.color.b, alpha / 255);
            fastModeButtonImage.color = new Color(fastModeButtonImage.color.r, fastModeButtonImage.color.g, fastModeButtonImage.color.b, alpha / 255);
            continueText.faceColor = new Color32(continueText.faceColor.r, continueText.faceColor.g, continueText.faceColor.b, (byte)alpha);
            quitLevelText.faceColor = new Color32(quitLevelText.faceColor.r, quitLevelText.faceColor.g, quitLevelText.faceColor.b, (byte)alpha);
            fastModeText.faceColor = new Color32(fastModeText.faceColor.r, fastModeText.faceColor.g, fastModeText.faceColor.b, (byte)alpha);
            yield return null;
        }

        // Disables itself.
        pauseMenuController.ResetButtonMarker();
        pauseText.gameObject.SetActive(false);
        pauseMenu.SetActive(false);
        isBeingDisplayed = false;
        // Restarts the timer that Display stopped.
        speedrunController.StartTimer();
        hasFinishedDisplaying = false;
        // Gameplay resumes only after the overlay is fully hidden.
        Time.timeScale = 1;
    }

    /// <summary>
    /// Returns whether or not the DisplayCoroutine has finished.
    /// </summary>
    public bool HasFinishedPlaying()
    {
        return hasFinishedDisplaying;
    }

    public bool IsBeingDisplayed()
    {
        return isBeingDisplayed;
    }
}
