/*
 * Keeps a fast-mode flag and a has-used flag in PlayerPrefs, switches camera noclip along with the
 * fast-mode flag, and raises OnFastModeToggled after each toggle.
 */
using UnityEngine;

public class FastModeController : MonoBehaviour
{
    public event System.EventHandler OnFastModeToggled;

    private void Awake()
    {
        // Both keys are seeded only when the fast mode key is missing, so saved values carry over.
        if (!PlayerPrefs.HasKey("fast mode"))
        {
            PlayerPrefs.SetInt("fast mode", 0);
            PlayerPrefs.SetInt("has used fast mode", 0);
        }
    }

    public void ToggleFastMode()
    {
        if (PlayerPrefs.HasKey("fast mode"))
        {
            if (PlayerPrefs.GetInt("fast mode") == 0)
            {
                PlayerPrefs.SetInt("fast mode", 1);
                // The has-used flag stays 1 when fast mode is turned off; only ResetFastMode
                // clears it.
                PlayerPrefs.SetInt("has used fast mode", 1);
                Debug.Log("Enabled Fast Mode.");
                EnableNoclip(true);
            }
            else
            {
                PlayerPrefs.SetInt("fast mode", 0);
                Debug.Log("Disabled Fast Mode.");
                EnableNoclip(false);
            }

            // Raised after the prefs are written, so handlers read the new value.
            OnFastModeToggled?.Invoke(this, System.EventArgs.Empty);
        }
    }

    public void ResetFastMode()
    {
        PlayerPrefs.SetInt("fast mode", 0);
        PlayerPrefs.SetInt("has used fast mode", 0);
    }

    private void EnableNoclip(bool doEnable)
    {
        if (doEnable)
        {
            GameObject.Find("Cam Zoom Pivot")?.GetComponent<CameraZoomPivotController>().EnableNoclip();
        }
        else
        {
            GameObject.Find("Cam Zoom Pivot")?.GetComponent<CameraZoomPivotController>().DisableNoclip();
        }
    }
}
