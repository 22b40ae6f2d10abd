using UnityEngine;
using TMPro;

public class HealthBarScript : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI healthText;
    [SerializeField] private float lerpSpeed = 50.0f;

    private StatsData playerStatsData;

    private float currentFraction = 1.0f;
    private float currentHealthDisplayed = 100.0f;

    private RectTransform rectTransform;
    private Vector2 initSizeDelta;

    private void Awake()
    {
        playerStatsData = GameObject.FindWithTag("Player").GetComponent<StatsData>();

        rectTransform = GetComponent<RectTransform>();
        initSizeDelta = rectTransform.sizeDelta;
    }

    void Update()
    {
        float maxHealth = playerStatsData.GetMaxHealth();
        float currentHealth = playerStatsData.GetHealth();

        // GetMaxHealth must be non-zero for this ratio.
        float newFraction = currentHealth / maxHealth;

        // The bar moves lerpSpeed fractions per second and the number moves max health times that
        // in points. Both are clamped so they stop exactly at the current value, and the number
        // takes the current value once the bar rests. At 50 and 60 fps that is about 0.83 of the
        // bar per frame.
        if (currentFraction > newFraction)
        {
            currentFraction -= lerpSpeed * Time.deltaTime;
            currentFraction = Mathf.Clamp(currentFraction, newFraction, 1.0f);

            currentHealthDisplayed -= (lerpSpeed * maxHealth) * Time.deltaTime;
            currentHealthDisplayed = Mathf.Clamp(currentHealthDisplayed, currentHealth, maxHealth);
        }
        else if (currentFraction < newFraction)
        {
            currentFraction += lerpSpeed * Time.deltaTime;
            currentFraction = Mathf.Clamp(currentFraction, 0.0f, newFraction);

            currentHealthDisplayed += (lerpSpeed * maxHealth) * Time.deltaTime;
            currentHealthDisplayed = Mathf.Clamp(currentHealthDisplayed, 0.0f, currentHealth);
        }
        else
        {
            currentHealthDisplayed = currentHealth;
        }

        // Rounding up means any remaining fraction of a point still shows, so 0.2 displays as 1.
        int roundedHealth = (int)Mathf.Ceil(currentHealthDisplayed);
        if (roundedHealth < 0) roundedHealth = 0;
        
        // Only the width scales, relative to the width recorded in Awake.
        rectTransform.sizeDelta = new Vector2(currentFraction * initSizeDelta.x, initSizeDelta.y);
        healthText.text = roundedHealth.ToString();
    }
}
