using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// When used, loads a new level scene.
/// </summary>
public class NextLevelPortalScript : MonoBehaviour
{
    [SerializeField] private string nextLevelName = ""; // Name of the scene to load.
    SceneLoaderScript sceneLoaderScript; // Calls Scene Loader gameObject for scene loading and transition functions.
    Animator animator;
    /// <summary>
    /// Stops a second trigger entry from loading the scene again.
    /// </summary>
    private bool hasBeenUsed = false;

    /// <summary>
    /// Sets sceneLoaderScript and animator.
    /// </summary>
    void Awake()
    {
        sceneLoaderScript = GameObject.Find("Scene Loader").GetComponent<SceneLoaderScript>();
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Checks if the player triggered this object, then starts the scene loading function.
    /// </summary>
    /// <param name="other">Collider of the object that entered this trigger.</param>
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player Hurtbox") && !hasBeenUsed)
        {
            hasBeenUsed = true;
            // Started by name so it runs as a coroutine on this object; renaming Break breaks it.
            StartCoroutine("Break");
        }
    }

    private IEnumerator Break()
    {
        // Clears any pending trigger so the break animation plays once.
        animator.ResetTrigger("_break");
        animator.SetTrigger("_break");
        float timer = 0f;
        // Waits one second of scaled time for the animation before the scene load starts.
        while (timer < 1)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        // Runs on the scene loader so loading continues after this portal is destroyed.
        sceneLoaderScript.StartCoroutine("LoadSceneAsync", nextLevelName);
        // Destroyed one second later to leave time for the load coroutine to begin.
        Destroy(gameObject, 1);
    }
}
