/*
 * Shows a keyboard or joystick sprite to match the control scheme that the tagged InputDealer
 * reports. It polls every frame and changes the sprite only when the scheme name changes.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class ControlsHelperScript : MonoBehaviour
{
    [SerializeField] private Sprite keyboardSprite;
    [SerializeField] private Sprite joystickSprite;
    private InputDealer inputDealer;
    private Image image;
    /// <summary>
    /// Starts as "joystick". If the dealer reports that from the start, no update runs and the
    /// Image keeps the sprite set in the scene.
    /// </summary>
    private string currentControlScheme = "joystick";

    private void Awake()
    {
        image = GetComponent<Image>();
        inputDealer = GameObject.FindWithTag("Input Dealer").GetComponent<InputDealer>();
    }

    private void Update()
    {
        string control = inputDealer.GetCurrentControlScheme();
        if(currentControlScheme != control)
        {
            currentControlScheme = control;
            UpdateImage();
        }
    }

    private void UpdateImage()
    {
        // Any scheme name other than "keyboard" shows the joystick sprite.
        if(currentControlScheme == "keyboard")
        {
            image.sprite = keyboardSprite;
        }
        else
        {
            image.sprite = joystickSprite;
        }
    }
}
