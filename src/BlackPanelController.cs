/*
 * Drives a full-screen Image. Display makes it opaque at once. Hide waits half of hideTime, then
 * fades alpha to zero over the second half, after which HasFinishedPlaying reports true until the
 * next Display.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlackPanelController : MonoBehaviour
{
    [SerializeField] private float hideTime = 1f;
    private Image image;
    private float timer;
    private float alpha;
    private bool hasFinishedDisplaying;

    private void Awake()
    {
        image = GetComponent<Image>();
        // alpha is still 0 here, so the panel starts transparent.
        image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
    }

    public void Display()
    {
        alpha = 1f;
        image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
        hasFinishedDisplaying = false;
    }

    public void Hide()
    {
        StartCoroutine("HideCoroutine");
    }

    private IEnumerator HideCoroutine()
    {
        timer = 0f;
        while(timer < hideTime/2)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        while(timer < hideTime)
        {
            timer += Time.deltaTime;
            float n = 1 - (timer - hideTime/2)/(hideTime/2); //goes from 1 to 0 when timer is incremented from hideTime/2 to hideTime
            // Cubing makes the fade fast at first and slow near the end. At n 0.5, alpha is 0.125
            // of 255, about 31.9.
            float radicand = Mathf.Pow(n, 3);
            // Mathf.Lerp clamps its t, so on the last frame, when timer passes hideTime and n goes
            // negative, alpha is still 0.
            alpha = Mathf.Lerp(0, 255, radicand);
            image.color = new Color(image.color.r, image.color.g, image.color.b, alpha/255);
            yield return null;
        }

        hasFinishedDisplaying = true;
    }

    public bool HasFinishedPlaying()
    {
        return hasFinishedDisplaying;
    }
}
