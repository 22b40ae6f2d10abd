/*
 * Turns the object each frame to share the camera system's forward and up, and hides it rather
 * than destroying it.
 */
using UnityEngine;

public class LookAtCameraScript : MonoBehaviour
{
    private Transform cameraPivotTransform;

    private void Awake()
    {
        cameraPivotTransform = GameObject.FindWithTag("Camera System").transform;
    }

    private void Update()
    {
        transform.LookAt(transform.position + cameraPivotTransform.rotation * Vector3.forward, cameraPivotTransform.rotation * Vector3.up);
    }

    public void DestroySelf()
    {
        gameObject.SetActive(false);
    }
}
