using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraMainPivot : MonoBehaviour
{
    public LayerMask mask;
    [SerializeField] private float minDist = 1f;
    [SerializeField] private float smooth = 5f;
    [SerializeField] private float lookY = 1.5f;

    [Header("Debug. Do not edit.")]
    [SerializeField] private float distance;   //Keep in mind that the distance between the camera and the pivot is 1 but the transform itself has a scale that adds up to it.
    //^that's why this have to be a positive value
    private Vector3 dollyDir;
    private float maxDist;
    private void Awake()
    {
        dollyDir = (transform.localPosition - (Vector3.up * lookY)).normalized;
        distance = (transform.localPosition - (Vector3.up * lookY)).magnitude;
        maxDist = distance;
    }

    void Update()
    {
        Vector3 desiredCameraPos = transform.parent.TransformPoint((Vector3.up * lookY) + dollyDir * maxDist);
        Vector3 parentPos = transform.parent.position + Vector3.up * lookY;
        Debug.DrawLine(parentPos, desiredCameraPos);

        if(Physics.Linecast(parentPos, desiredCameraPos, out RaycastHit hit, mask))
        {
            Debug.Log("hit!");
            distance = Mathf.Clamp(hit.distance * 0.8f, minDist, maxDist);
             
        } else
        {
            distance = maxDist;
        }

        transform.localPosition = Vector3.Lerp(transform.localPosition, (Vector3.up * lookY) + dollyDir * distance, Time.deltaTime * smooth);

    }
}
