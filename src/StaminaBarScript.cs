/*
 * Draws the player's stamina as a bar whose width and number ease toward the real value, plus two
 * bars sized to what an attack and a dash cost. Awake finds the object tagged Player and records
 * the bar's starting size. Update reads stamina from that object's StatsData each frame and sets
 * all three widths as fractions of that starting width.
 */
using UnityEngine;
using TMPro;

public class StaminaBarScript : MonoBehaviour
{
    [SerializeField]
    private RectTransform dashIndicator;
    [SerializeField]
    private RectTransform attackIndicator;
    [SerializeField]
    private TextMeshProUGUI staminaText;

    [SerializeField]
    private float lerpSpeed = 50.0f;

    private StatsData playerStatsData;
    private RectTransform rectTransform;
    /// <summary>
    /// This is the full-stamina size, so the bar must be laid out at its full length, since every
    /// width below is a fraction of it.
    /// </summary>
    private Vector2 initSizeDelta;
    private float currentFraction = 1.0f;
    private float currentStaminaDisplayed = 100.0f;

    void Awake()
    {
        playerStatsData = GameObject.FindWithTag("Player").GetComponent<StatsData>();
        rectTransform = GetComponent<RectTransform>();
        initSizeDelta = rectTransform.sizeDelta;
    }

    // Update is called once per frame
    void Update()
    {
        float currentStamina = playerStatsData.GetStamina();
        float maxStamina = playerStatsData.GetMaxStamina();
        float realFraction = currentStamina / maxStamina;

        // The clamp stops overshoot: with lerpSpeed 50 and a 0.01 s frame the step is 0.5, so
        // moving from 1.0 toward 0.7 lands on 0.7 rather than 0.5.
        if (currentFraction > realFraction)
        {
            currentFraction -= lerpSpeed * Time.deltaTime;
            currentFraction = Mathf.Clamp(currentFraction, realFraction, 1.0f);

            // The number moves max stamina points per unit of fraction, which keeps it in step
            // with the bar.
            currentStaminaDisplayed -= (lerpSpeed * maxStamina) * Time.deltaTime;
            currentStaminaDisplayed = Mathf.Clamp(currentStaminaDisplayed, currentStamina, maxStamina);
        }
        else if (currentFraction < realFraction)
        {
            currentFraction += lerpSpeed * Time.deltaTime;
            currentFraction = Mathf.Clamp(currentFraction, 0.0f, realFraction);

            currentStaminaDisplayed += (lerpSpeed * maxStamina) * Time.deltaTime;
            currentStaminaDisplayed = Mathf.Clamp(currentStaminaDisplayed, 0.0f, currentStamina);
        }
        else
        {
            currentStaminaDisplayed = currentStamina;
        }

        // Ceil shows 0.3 as 1, so the number reads 0 only when stamina is fully spent.
        int currentStaminaToDisplay = (int)Mathf.Ceil(currentStaminaDisplayed);

        if (currentStaminaToDisplay < 0)
        {
            currentStaminaToDisplay = 0;
        }

        rectTransform.sizeDelta = new Vector2(currentFraction * initSizeDelta.x, initSizeDelta.y);
        // With the defaults, an attack cost of 50 out of 100 max stamina gives half the full
        // width.
        attackIndicator.sizeDelta = new Vector2(playerStatsData.GetStaminaForAttack() / playerStatsData.GetMaxStamina() * initSizeDelta.x, initSizeDelta.y);
        dashIndicator.sizeDelta = new Vector2(playerStatsData.GetStaminaForDash() / playerStatsData.GetMaxStamina() * initSizeDelta.x, initSizeDelta.y);

        staminaText.text = currentStaminaToDisplay.ToString();
    }
}
