using UnityEngine;
using UnityEngine.InputSystem;

public class CameraZoomPivotController : MonoBehaviour
{
    [SerializeField] private Transform playerTransform;
    [SerializeField] private Transform mainCameraPivot;
    [SerializeField] private float lookY = 1.5f;
    private LayerMask wallMask;

    void Awake()
    {
        // The stored setting outlives a scene load, so it is applied as the camera loads.
        wallMask = mainCameraPivot.GetComponent<CameraMainPivot>().mask;
        ConfigureNoclip();
    }

    public void ConfigureNoclip()
    {
        // With noclip on, the main pivot's wall check masks nothing, so walls no longer pull the
        // camera in.
        mainCameraPivot.GetComponent<CameraMainPivot>().mask = PlayerPrefs.GetInt("camera noclip") == 1 ? new LayerMask() : wallMask;
    }

    public void ToggleNoclip(InputAction.CallbackContext context)
    {
        // Toggles on release, which is the canceled phase.
        if(!context.canceled)
            return;

        // A missing key reads as 0, so the first toggle sets it to 1. Any other stored value is
        // left as it is.
        if(PlayerPrefs.GetInt("camera noclip") == 0)
        {
            PlayerPrefs.SetInt("camera noclip", 1);
        }
        else if(PlayerPrefs.GetInt("camera noclip") == 1)
        {
            PlayerPrefs.SetInt("camera noclip", 0);
        }

        ConfigureNoclip();
    }

    public void EnableNoclip()
    {
        PlayerPrefs.SetInt("camera noclip", 1);
        ConfigureNoclip();
    }

    public void DisableNoclip()
    {
        PlayerPrefs.SetInt("camera noclip", 0);
        ConfigureNoclip();
    }

    void Update()
    {
        // Aims at the player's head height, using the main pivot's up so the roll follows it.
        transform.LookAt(playerTransform.position + (Vector3.up * lookY), mainCameraPivot.up);
    }
}
