/*
 * Scrolls a credits RectTransform upward from startY to finalY at a constant speed, so the trip
 * lasts durationTime seconds. When goDifferentSceneWhenFinished is set, it then waits
 * differentSceneTime seconds and asks the Scene Loader to load differentSceneName.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreditsScript : MonoBehaviour
{
    [SerializeField] private float startY;
    [SerializeField] private float finalY = 10f;
    [Tooltip("In seconds.")]
    [SerializeField] private float durationTime = 10f;

    [Space]
    [Header("Scene Jump Options")]
    [SerializeField] private bool goDifferentSceneWhenFinished;
    [SerializeField] private float differentSceneTime = 2f;
    [SerializeField] private string differentSceneName = "";

    private RectTransform rectTransform;
    private float currentY;
    private float speed;
    private SceneLoaderScript sceneLoaderScript;
    private bool isRunningCoroutine;

    private void Awake()
    {
        sceneLoaderScript = GameObject.Find("Scene Loader").GetComponent<SceneLoaderScript>();

        rectTransform = GetComponent<RectTransform>();
        currentY = startY;
        rectTransform.localPosition = new Vector3(0f, currentY, 0f);
        // With startY 0, finalY 10 and durationTime 10, speed is 1 unit per second. If startY is
        // above finalY, Update's first check fails at once and the text snaps to finalY.
        speed = (finalY - startY)/durationTime;
    }

    private void Update()
    {
        if(currentY < finalY)
        {
            // The last step can overshoot finalY; on the next frame the else branch snaps it back.
            currentY += speed * Time.deltaTime;
        }
        else
        {
            currentY = finalY;
            if(goDifferentSceneWhenFinished && !isRunningCoroutine)
            {
                StartCoroutine("GoToNextScene");
                // This flag keeps later frames from starting the wait coroutine again.
                isRunningCoroutine = true;
            }
        }

        rectTransform.localPosition = new Vector3(0f, currentY, 0f);
    }

    private IEnumerator GoToNextScene()
    {
        float timer = 0f;
        while(timer < differentSceneTime)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        // The load coroutine is started on the loader by name, so it runs on that component rather
        // than on this one.
        sceneLoaderScript.StartCoroutine("LoadSceneAsync", differentSceneName);
    }
}
