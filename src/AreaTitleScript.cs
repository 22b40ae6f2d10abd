/*
 * Holds a title text fully visible for displayTime seconds, fades it over hideTime seconds, then
 * destroys the title's parent object. Awake also saves the active scene's name under the "current
 * level" PlayerPrefs key.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class AreaTitleScript : MonoBehaviour
{
    [SerializeField] private float displayTime = 5f; //paused 
    [SerializeField] private float hideTime = 4f; //fades

    private TextMeshProUGUI levelTitleText;
    private float timer;

    private Color32 initColor;

    private void Awake()
    {
        levelTitleText = GetComponent<TextMeshProUGUI>();
        // The starting colour is kept so that the fade changes only alpha.
        initColor = levelTitleText.faceColor;
        timer = 0f;

        string currentSceneName = SceneManager.GetActiveScene().name;
        PlayerPrefs.SetString("current level", currentSceneName);
        Debug.Log("Saving PlayerPref \"current level\": " + currentSceneName);
    }

    private void Update()
    {
        timer += Time.deltaTime;

        if(timer > displayTime && timer < displayTime + hideTime)
        {
            // n runs from 0 to 1 across the fade. With 5 and 4, at timer 7 n is 0.5 and alpha is
            // 127.5, which the byte cast turns into 127.
            float n = (timer - displayTime) / hideTime;
            float alpha = Mathf.Lerp(255f, 0f, n);

            levelTitleText.faceColor = new Color32(initColor.r, initColor.g, initColor.b, (byte)alpha);
        }
        
        if(timer > displayTime + hideTime)
        {
            levelTitleText.faceColor = new Color32(initColor.r, initColor.g, initColor.b, 0);
            // The parent is destroyed, so the whole title group goes and not just this text.
            Destroy(transform.parent.gameObject);
        }
    }
}
