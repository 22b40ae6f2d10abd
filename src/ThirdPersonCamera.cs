/*
 * Keeps a camera rig on the player, turns it with mouse input and jitters a child pivot when hits
 * add shake. Awake finds the input source by tag and three nested pivots by name, so renaming a
 * child breaks every lookup after it. Each Update moves the rig, then rotates it, then shakes it.
 */
using UnityEngine;

public class ThirdPersonCamera : MonoBehaviour
{
    [Header("Relevant GameObjects")]
    [SerializeField]
    private Transform playerTransform;

    [Space]
    [Header("Camera Parameters")]
    [SerializeField]
    private float xRotSpeed = 1.0f;
    [SerializeField]
    private float yRotSpeed = 1.0f;
    [SerializeField]
    private float maxVerticalRot = 65.0f;
    [SerializeField]
    private float minVerticalRot = 20.0f;

    [Space]
    [Header("Shake Parameters")]
    [SerializeField]
    private float shakeSpaceTimeRelation = 0.5f;

    private InputDealer inputDealer;

    private Transform camMainPivot;
    private Transform camZoomPivot;
    private Transform camShakePivot;

    private float xrot;
    private float yrot;
    /// <summary>
    /// Shake decays by one per second, so 0.2 of shake lasts 0.2 s. The jitter radius is shake
    /// times shakeSpaceTimeRelation, which is 0.1 units at the defaults.
    /// </summary>
    private float shake;

    void Awake()
    {
        inputDealer = GameObject.FindWithTag("Input Dealer").GetComponent<InputDealer>();

        camMainPivot = transform.Find("Cam Main Pivot");
        camZoomPivot = camMainPivot.Find("Cam Zoom Pivot");
        camShakePivot = camZoomPivot.Find("Cam Shake Pivot");
    }

    // Update is called once per frame
    void Update()
    {
        MoveMainPivot();
        RotateMainPivot();

        ShakeCamera();
    }

    private void MoveMainPivot()
    {
        transform.position = playerTransform.position;
    }

    private void RotateMainPivot()
    {
        Vector2 mouseInput = inputDealer.GetMouseInput();

        // Horizontal rotation:
        float newXrot = mouseInput.x * xRotSpeed * Mathf.PI * Time.deltaTime;
        xrot += newXrot;
        // Keeps the angle's size under 360; Euler treats the wrapped angle the same as the
        // original.
        xrot = xrot % 360.0f;

        // Vertical rotation:
        yrot -= mouseInput.y * yRotSpeed * Mathf.PI * Time.deltaTime;
        // Subtracting makes upward mouse motion tilt the view up, since positive pitch looks down.
        // The defaults allow -20 to 65 degrees.
        yrot = Mathf.Clamp(yrot, -minVerticalRot, maxVerticalRot);

        // Convert rotation values to quaternions and apply them to the main pivot:
        transform.rotation = Quaternion.Euler(yrot, xrot, 0.0f);
    }

    private void ShakeCamera()
    {
        Vector2 rand = Random.insideUnitCircle * shake * shakeSpaceTimeRelation;
        camShakePivot.transform.localPosition = new Vector3(rand.x, 0.0f, rand.y);

        shake -= Time.deltaTime;
        // Floors shake at zero so a quiet spell cannot build up negative shake that would cancel
        // the next hit.
        shake = Mathf.Clamp(shake, 0.0f, float.PositiveInfinity);
    }

    public void AddShake(float extraShake)
    {
        shake += extraShake;
    }
}
