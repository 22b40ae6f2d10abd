using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;

/// <summary>
/// Controls menu navigation in different scenes.
///     Awake()     gets the transforms of all buttons in the button array
///     Update()    checks for directional inputs to change which button is highlighted
/// </summary>
public class MenuController : MonoBehaviour
{
    /// <summary>
    /// Wraps at both ends, so it always stays within 0..buttonArray.Length-1 while the array is
    /// non-empty.
    /// </summary>
    private int selectedButton; // The index, starting from zero, of the button that is currently selected.
    public GameObject[] buttonArray;
    [SerializeField] private GameObject buttonMarker; // Visual cue to inform the user of the selected button.
    RectTransform[] buttonTransformArray;
    RectTransform buttonRightTransform;
    RectTransform buttonMarkerTransform;
    private InputDealer inputDealer;
    float timer;
    private bool isEnabled = false;

    [Space]
    [SerializeField] private bool isHorizontal; // True if the buttons are horizontal, false if they're vertical. Does not control wraparound navigation.
    [SerializeField] private bool startEnabled;

    /// <summary>
    /// Gets the button transforms and the input dealer, and places the button marker.
    /// </summary>
    void Awake()
    {
        // Transforms are cached per button here, but the marker is positioned from buttonArray
        // directly.
        buttonTransformArray = new RectTransform[buttonArray.Length];
        for (int x = 0; x < buttonArray.Length; x++)
        {
            buttonTransformArray[x] = buttonArray[x].GetComponent<RectTransform>();
        }
        buttonMarkerTransform = buttonMarker.GetComponent<RectTransform>();
        // Runs before isEnabled is set, so the marker sits on button zero even when the menu
        // starts disabled.
        MoveButtonMarker();
        inputDealer = GameObject.FindWithTag("Input Dealer").GetComponent<InputDealer>();
        isEnabled = startEnabled;
    }

    void Update()
    {
        Vector2 rawInput = inputDealer.GetWasdInput(); // Raw WASD or arrow key inputs.

        float input = 0;
        if (isHorizontal) input = rawInput.x;
        else input = rawInput.y;

        // Unscaled time keeps navigation working while the pause screen holds Time.timeScale at 0.
        timer += Time.unscaledDeltaTime;
        // Repeat delay: holding a direction moves the selection at most once per 0.3 seconds,
        // since the timer only resets after a move.
        if (timer > 0.3f)
        {
            // Negative input (down or left) moves to the next index and positive input to the
            // previous, so vertical lists run top to bottom.
            if (input < 0) UpdateSelectedButton(1);
            else if (input > 0) UpdateSelectedButton(-1);
        }
    }

    /// <summary>
    /// Starts a button using the UnityEvent built in to the UI button object when the confirm input is released.
    /// </summary>
    public void PressButton(InputAction.CallbackContext context)
    {
        // Fires only on release, so a single press never triggers twice from the started and
        // performed phases.
        if (!context.canceled) return;
        // Navigation still runs while disabled; only confirming is blocked.
        if (isEnabled)
        {
            Debug.Log("Pressed button: " + buttonArray[selectedButton].GetComponent<Button>().name + " on object: " + gameObject.name);
            buttonArray[selectedButton].GetComponent<Button>().onClick.Invoke();
        }
    }

    public void ResetSelectedButton()
    {
        selectedButton = 0;
    }

    /// <summary>
    /// Any value other than 1 or -1 leaves the index unchanged but still moves the marker and
    /// restarts the delay.
    /// </summary>
    private void UpdateSelectedButton(int positiveOrNegative)
    {
        if (positiveOrNegative == 1)
        {
            selectedButton++;
            if (selectedButton >= buttonArray.Length) selectedButton = 0;
        }
        else if (positiveOrNegative == -1)
        {
            selectedButton--;
            if (selectedButton < 0) selectedButton = buttonArray.Length - 1;
        }
        MoveButtonMarker();
        timer = 0;
    }

    /// <summary>
    /// Moves the reticle to the button at selectedButton.
    /// </summary>
    private void MoveButtonMarker()
    {
        buttonMarker.transform.position = buttonArray[selectedButton].transform.position;
    }

    /// <summary>
    /// Used when the menu reopens so it always starts on the first button.
    /// </summary>
    public void ResetButtonMarker()
    {
        ResetSelectedButton();
        MoveButtonMarker();
    }

    public void Enable()
    {
        isEnabled = true;
    }

    public void Disable()
    {
        isEnabled = false;
    }
}
