/*
 * Swaps this marker for one randomly chosen enemy prefab at the same position, rotation and
 * parent, then removes itself.
 */
using UnityEngine;

public class EnemySpawnerScript : MonoBehaviour
{
    [SerializeField] private GameObject[] enemiesList;

    private void Awake()
    {
        // Disable sphere
        GetComponent<Renderer>().enabled = false;
    }

    private void Start()
    {
        // Select random enemy to spawn
        int randomIndex = Random.Range(0, enemiesList.Length);
        // Integer Random.Range excludes its upper bound, so any list index can be picked.
        GameObject instantiatedEnemy = Instantiate(enemiesList[randomIndex], transform.position, transform.rotation);

        // Set parent
        instantiatedEnemy.transform.parent = transform.parent;

        Destroy(gameObject);
    }
}
