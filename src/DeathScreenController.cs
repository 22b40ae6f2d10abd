/*
 * Runs the death screen. Awake finds the text, buttons and marker by child name, hides the text
 * and makes the buttons, marker and button texts transparent. Display waits one second, shows the
 * text and menu, and eases their alpha up to 230 of 255 over displayTime seconds. Only then does
 * it show the marker, reset and enable the death menu's MenuController, and set the flag
 * DeathMenuScript checks before acting on a button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DeathScreenController : MonoBehaviour
{
    [SerializeField] private float displayTime = 3f;
    private MenuController deathMenuController;
    private float timer;
    /// <summary>
    /// Kept in the 0 to 255 range. Color takes it divided by 255, while Color32 takes it as a byte.
    /// </summary>
    private float alpha;
    private bool hasFinishedDisplaying;

    private TextMeshProUGUI deathText;
    private GameObject deathMenu;
    private Image giveupButtonImage;
    private Image retryButtonImage;
    private Image buttonMarkerImage;
    private TextMeshProUGUI giveupText;
    private TextMeshProUGUI retryText;

    private void Awake()
    {
        deathMenuController = GameObject.Find("Death Menu Manager").GetComponent<MenuController>();

        deathText = transform.Find("Death Text").GetComponent<TextMeshProUGUI>();
        deathText.gameObject.SetActive(false);

        deathMenu = transform.Find("Death Menu").gameObject;

        giveupButtonImage = deathMenu.transform.Find("Give Up Button").GetComponent<Image>();
        retryButtonImage = deathMenu.transform.Find("Retry Button").GetComponent<Image>();
        buttonMarkerImage = deathMenu.transform.Find("Selected Marker").GetComponent<Image>();

        // alpha is still 0 here, so these start fully transparent.
        giveupButtonImage.color = new Color(giveupButtonImage.color.r, giveupButtonImage.color.g, giveupButtonImage.color.b, alpha);
        retryButtonImage.color = new Color(retryButtonImage.color.r, retryButtonImage.color.g, retryButtonImage.color.b, alpha);
        buttonMarkerImage.color = new Color(buttonMarkerImage.color.r, buttonMarkerImage.color.g, buttonMarkerImage.color.b, alpha);

        giveupText = giveupButtonImage.transform.Find("Text (TMP)").GetComponent<TextMeshProUGUI>();
        retryText = retryButtonImage.transform.Find("Text (TMP)").GetComponent<TextMeshProUGUI>();
        giveupText.faceColor = new Color32(giveupText.faceColor.r, giveupText.faceColor.g, giveupText.faceColor.b, (byte)alpha);
        retryText.faceColor = new Color32(retryText.faceColor.r, retryText.faceColor.g, retryText.faceColor.b, (byte)alpha);

    }

    public void Display()
    {
        // timer is reset here and again before the fade, so the one-second wait and the fade each
        // count from 0.
        timer = 0f;
        StartCoroutine("DisplayCoroutine");
    }

    private IEnumerator DisplayCoroutine()
    {
        while(timer < 1f)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        timer = 0f;
        deathText.gameObject.SetActive(true);
        deathMenu.SetActive(true);

        while(timer < displayTime)
        {
            timer += Time.deltaTime;
            float n = timer/displayTime;
            // Ease-out cubic. At n 0.5, radicand is 1 − 0.125 = 0.875 and alpha is 201.25, so most
            // of the fade happens early.
            float radicand = 1 - Mathf.Pow(1 - n, 3);

            alpha = Mathf.Lerp(0, 230, radicand);
            deathText.faceColor = new Color32(deathText.faceColor.r, deathText.faceColor.g, deathText.faceColor.b, (byte)alpha);
            giveupButtonImage.color = new Color(giveupButtonImage.color.r, giveupButtonImage.color.g, giveupButtonImage.color.b, alpha/255);
            retryButtonImage.color = new Color(retryButtonImage.color.r, retryButtonImage.color.g, retryButtonImage.color.b, alpha/255);
            giveupText.faceColor = new Color32(giveupText.faceColor.r, giveupText.faceColor.g, giveupText.faceColor.b, (byte)alpha);
            retryText.faceColor = new Color32(retryText.faceColor.r, retryText.faceColor.g, retryText.faceColor.b, (byte)alpha);

            yield return null;
        }

        // The marker gets no fade and appears at once when the fade ends.
        buttonMarkerImage.color = new Color(buttonMarkerImage.color.r, buttonMarkerImage.color.g, buttonMarkerImage.color.b, 255f);
        deathMenuController.ResetButtonMarker();
        deathMenuController.Enable();
        // Set last, so DeathMenuScript ignores the buttons during the whole wait and fade.
        hasFinishedDisplaying = true;
    }

    public bool HasFinishedPlaying()
    {
        return hasFinishedDisplaying;
    }
}
