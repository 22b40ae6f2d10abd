/*
 * Draws a world-space health bar over an enemy. Spawn must run first to supply the enemy's
 * StatsData, the height and the bar's RectTransform. After that, Update moves the shown fraction
 * toward health over max health every frame and scales the bar width by it. It also keeps the bar
 * above the enemy, facing the same way as the camera system.
 */
using UnityEngine;

public class EnemyHealthBarScript : MonoBehaviour
{
    [SerializeField] private float lerpSpeed = 50f;

    private StatsData enemyStatsData;
    private RectTransform rectTransform;
    private Vector2 initSizeDelta;
    private float currentFraction = 1f;
    private float healthbarHeight;
    private Transform cameraPivotTransform;

    private void Update()
    {
        float currentHealth = enemyStatsData.GetHealth();
        float maxHealth = enemyStatsData.GetMaxHealth();

        float targetFraction = currentHealth/maxHealth;

        if(currentFraction > targetFraction)
        {
            // lerpSpeed is in fractions per second. With 50 at 60 fps a frame moves about 0.83, so
            // a drop from 1 to 0.6 ends in one frame, where the clamp stops it at the target.
            currentFraction -= lerpSpeed * Time.deltaTime;
            currentFraction = Mathf.Clamp(currentFraction, targetFraction, 1f);
        }
        else if(currentFraction < targetFraction)
        {
            currentFraction += lerpSpeed * Time.deltaTime;
            currentFraction = Mathf.Clamp(currentFraction, 0, targetFraction);
        }

        rectTransform.sizeDelta = new Vector2(currentFraction * initSizeDelta.x, initSizeDelta.y);

        transform.position = enemyStatsData.transform.position + Vector3.up * healthbarHeight;

        // Looking along the camera's forward, with the camera's up, keeps the bar parallel to the
        // view instead of pointing it at the camera position.
        transform.LookAt(transform.position + cameraPivotTransform.rotation * Vector3.forward, cameraPivotTransform.rotation * Vector3.up);
    }

    public void Spawn(StatsData parentStatsData, float heightOverParent, bool isBoss)
    {
        enemyStatsData = parentStatsData;
        healthbarHeight = heightOverParent;

        rectTransform = transform.Find("Healthbar").GetComponent<RectTransform>();
        cameraPivotTransform = GameObject.FindWithTag("Camera System").transform;

        if(isBoss)
        {
            RectTransform parentRectTransform = GetComponent<RectTransform>();
            // Boss bars are scaled six times wider and 1.5 times taller.
            parentRectTransform.localScale *= new Vector2(6f, 1.5f);
        }

        // Read after the boss scale, which changes localScale and not sizeDelta, so full width
        // stays the Healthbar's own sizeDelta.
        initSizeDelta = rectTransform.sizeDelta;
    }

    public void DestroySelf()
    {
        // Deactivates the bar instead of destroying it.
        gameObject.SetActive(false);
    }
}
