/*
 * Takes Input System callbacks, keeps the latest move and look vectors for other scripts to read,
 * and records whether the last input came from keyboard and mouse or a gamepad as the string
 * keyboard or joystick. It also handles the escape action: in a level it opens the pause screen,
 * and elsewhere it saves the speedrun timer and returns to the main menu.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class InputDealer : MonoBehaviour
{
    private Vector2 wasdInput;
    private Vector2 mouseInput;

    /// <summary>
    /// Stays joystick until the first input reports its device.
    /// </summary>
    private string currentDevice = "joystick";

    private SceneLoaderScript sceneLoaderScript;
    private SpeedrunController speedrunController;
    private string[] levelsArray = { "Level_1", "Level_2", "Level_3" };

    private void Awake()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;

        sceneLoaderScript = GameObject.Find("Scene Loader").GetComponent<SceneLoaderScript>();
        speedrunController = GameObject.FindWithTag("Persistent Container").GetComponent<SpeedrunController>();
    }

    public string GetCurrentControlScheme()
    {
        return currentDevice;
    }

    public void SetWasdInput(InputAction.CallbackContext context)
    {
        wasdInput = context.ReadValue<Vector2>();

        if (context.control.device is Keyboard)
        {
            currentDevice = "keyboard";
        }
        else
        {
            currentDevice = "joystick";
        }
    }

    public Vector2 GetWasdInput()
    {
        return wasdInput;
    }

    public void SetMouseInput(InputAction.CallbackContext context)
    {
        mouseInput = context.ReadValue<Vector2>();

        if (context.control.device is Pointer)
        {
            currentDevice = "keyboard";

            // Pointer input is scaled to 18 percent, so a 10-unit mouse delta reads as 1.8; other
            // devices pass through unchanged.
            mouseInput *= 0.18f;
        }
        else
        {
            currentDevice = "joystick";
        }
    }

    public Vector2 GetMouseInput()
    {
        return mouseInput;
    }

    public void PressDashButton(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            if (context.control.device is Keyboard)
            {
                currentDevice = "keyboard";
            }
            else
            {
                currentDevice = "joystick";
            }
        }
    }

    public void PressAttackFunction(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            if (context.control.device is Mouse)
            {
                currentDevice = "keyboard";
            }
            else
            {
                currentDevice = "joystick";
            }
        }
    }

    public void PressEscKey(InputAction.CallbackContext context)
    {
        if (!context.performed) return;

        // Esc acts only in a built player and P only in the editor, and both lead to the same
        // action.
        if (Application.isPlaying && !Application.isEditor)
        {
            PerformEscPressed();
        }
    }

    public void PressPKey(InputAction.CallbackContext context)
    {
        if (!context.performed) return;

        if (Application.isPlaying && Application.isEditor)
        {
            PerformEscPressed();
        }
    }

    private void PerformEscPressed()
    {
        if (IsCurrentSceneALevel())
        {
            GameObject blackPanel = GameObject.FindWithTag("BlackPanel");

            // The pause screen opens only once the black panel reports it has finished playing; an
            // earlier press does nothing.
            if (blackPanel.GetComponent<BlackPanelController>().HasFinishedPlaying())
            {
                GameObject.Find("Pause Screen").GetComponent<PauseScreenController>().Display();
            }
        }
        else
        {
            // Outside the listed levels the timer is stopped and saved before the scene changes.
            speedrunController.StopTimer();
            speedrunController.SaveTimerToMemory();
            sceneLoaderScript.ReturnToMainMenu();
        }
    }

    private bool IsCurrentSceneALevel()
    {
        string currentSceneName = SceneManager.GetActiveScene().name;

        // Exact, case-sensitive match against levelsArray, so a new level scene must be added
        // there to get pause behaviour.
        if (levelsArray.Contains(currentSceneName))
        {
            return true;
        }

        return false;
    }
}
