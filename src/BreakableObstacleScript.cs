/*
 * Breaks an obstacle the first time a player or enemy hurtbox enters its trigger. It shows
 * particles, plays the break clip and shakes the tagged camera system, then sinks the mesh for
 * three seconds before hiding it. hasBroken keeps later contacts from breaking it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BreakableObstacleScript : MonoBehaviour
{
    [SerializeField] private GameObject mesh;
    [SerializeField] private GameObject particles;
    [SerializeField] private AudioClip breakAudio;
    /// <summary>
    /// Downward speed in units per second. With 2, the mesh drops about 6 units over the
    /// three-second sink.
    /// </summary>
    [SerializeField] private float crumbleSpeed = 2f;
    [SerializeField] private float camShakeOnBreak = 0.5f;
    private ThirdPersonCamera thirdPersonCamera;
    private bool hasBroken;
    private AudioSource audioSource;

    private void Awake()
    {
        mesh.SetActive(true);
        particles.SetActive(false);
        thirdPersonCamera = GameObject.FindWithTag("Camera System").GetComponent<ThirdPersonCamera>();
        audioSource = GetComponent<AudioSource>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player Hurtbox") || other.CompareTag("Enemy Hurtbox"))
        {
            if(!hasBroken)
            {
                Break();
            }
        }
    }

    private void Break()
    {
        // Set before anything else so that the trigger check ignores every later contact.
        hasBroken = true;
        particles.SetActive(true);
        audioSource.clip = breakAudio;
        audioSource.Play();
        StartCoroutine("CrumbleMesh");
        thirdPersonCamera.AddShake(camShakeOnBreak);
    }

    private IEnumerator CrumbleMesh()
    {
        float timer = 0f;
        while(timer < 3f)
        {
            timer += Time.deltaTime;
            mesh.transform.position -= Vector3.up * crumbleSpeed * Time.deltaTime;
            yield return null;
        }

        // Only the mesh is hidden; the particles object stays active.
        mesh.SetActive(false);
    }
}
