/*
 * Swaps the single live area for a random prefab each time a bound input action is performed,
 * alternating arenas and corridors and moving through three levels by counting areas. Awake takes
 * the scene's starting area and finds the player. GenerateNextArea then advances the counter and
 * may call IncreaseLevel. It picks a prefab with SelectRandomArea, destroys the old area through
 * its AreaScript, instantiates the new one at the origin, and puts the player back at the origin
 * with no rotation. currentArea, currentAreaScript, currentLevel, areaNumberInLevel and
 * currentAreaType carry the state from one call to the next.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class AreaManagerScript : MonoBehaviour
{
    [Header("Level 0")]
    [SerializeField] private GameObject startingArea;

    [Header("Level 1")]
    [SerializeField] private GameObject[] levelOneArenaArray;
    [SerializeField] private GameObject[] levelOneCorridorArray;

    [SerializeField] private GameObject[] levelTwoArenaArray;
    [SerializeField] private GameObject[] levelTwoCorridorArray;

    [Header("Level 3")]
    [SerializeField] private GameObject[] levelThreeArenaArray;
    [SerializeField] private GameObject[] levelThreeCorridorArray;

    private int currentLevel;
    private GameObject currentArea;
    [SerializeField] private int numberOfAreasL1 = 3;
    [SerializeField] private int numberOfAreasL2 = 3;
    /// <summary>
    /// Level 3 has a count too, but IncreaseLevel keeps the level at 3. Going past this count
    /// therefore only restarts the counter at 1, and level 3 repeats.
    /// </summary>
    [SerializeField] private int numberOfAreasL3 = 3;
    /// <summary>
    /// Serialized so it shows in the inspector, but Awake sets it to 0, so any value entered there
    /// is overwritten at start.
    /// </summary>
    [SerializeField] private int areaNumberInLevel;

    private enum AreaType
    {
        Arena,
        Corridor,
        Start
    }

    /// <summary>
    /// Starts as Corridor so that the first generated area is an arena.
    /// </summary>
    private AreaType currentAreaType = AreaType.Corridor;

    private AreaScript currentAreaScript;
    private GameObject player;

    private void Awake()
    {
        currentArea = startingArea;
        currentLevel = 1;
        areaNumberInLevel = 0;
        currentAreaScript = currentArea.GetComponent<AreaScript>();
        player = GameObject.FindWithTag("Player");
    }

    public void GenerateNextArea(InputAction.CallbackContext context)
    {
        // Input System callbacks arrive for the started, performed and canceled phases. Only
        // performed passes, so one press makes one area.
        if(!context.performed)
            return;

        // The counter rises before the checks. With numberOfAreasL1 = 3, calls 1 to 3 stay in
        // level 1 and the 4th raises the level and becomes area 1 of the new one.
        areaNumberInLevel++;

        if(currentLevel == 1 && areaNumberInLevel > numberOfAreasL1)
        {
            IncreaseLevel();
        }
        else if(currentLevel == 2 && areaNumberInLevel > numberOfAreasL2)
        {
            IncreaseLevel();
        }

        // A separate if rather than an else-if, so it also runs at level 3. When level 2 has just
        // become 3 above, the counter is 1 and this check only passes if numberOfAreasL3 is 0.
        if(currentLevel == 3 && areaNumberInLevel > numberOfAreasL3)
        {
            IncreaseLevel();
        }

        GameObject areaToSpawn;
        if(currentAreaType == AreaType.Arena)
        {
            areaToSpawn = SelectRandomArea(AreaType.Corridor, currentLevel);
            currentAreaType = AreaType.Corridor;
        }
        else
        {
            areaToSpawn = SelectRandomArea(AreaType.Arena, currentLevel);
            currentAreaType = AreaType.Arena;
        }

        // The old area goes through its own AreaScript. Unity's Destroy takes effect at the end of
        // the frame.
        currentAreaScript.DestroySelf();

        currentArea = Instantiate(areaToSpawn, Vector3.zero, Quaternion.Euler(Vector3.zero));
        currentAreaScript = currentArea.GetComponent<AreaScript>();
        currentAreaScript.Spawn();
        // The player is moved to the origin, where the new area was instantiated, so each area
        // starts from the same place.
        player.transform.position = Vector3.zero;
        player.transform.rotation = Quaternion.Euler(Vector3.zero);
    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so n can be any index of the
    /// chosen array. An empty array makes the index out of range. A level outside 1 to 3, or
    /// AreaType.Start, falls through to null.
    /// </summary>
    private GameObject SelectRandomArea(AreaType areaType, int level)
    {
        int n;

        if(level == 1)
        {
            if(areaType == AreaType.Arena)
            {
                n = Random.Range(0, levelOneArenaArray.Length);
                return levelOneArenaArray[n];
            }
            else if(areaType == AreaType.Corridor)
            {
                n = Random.Range(0, levelOneCorridorArray.Length);
                return levelOneCorridorArray[n];
            }
        }
        else if(level == 2)
        {
            if(areaType == AreaType.Arena)
            {
                n = Random.Range(0, levelTwoArenaArray.Length);
                return levelTwoArenaArray[n];
            }
            else if(areaType == AreaType.Corridor)
            {
                n = Random.Range(0, levelTwoCorridorArray.Length);
                return levelTwoCorridorArray[n];
            }
        }
        else if(level == 3)
        {
            if(areaType == AreaType.Arena)
            {
                n = Random.Range(0, levelThreeArenaArray.Length);
                return levelThreeArenaArray[n];
            }
            else if(areaType == AreaType.Corridor)
            {
                n = Random.Range(0, levelThreeCorridorArray.Length);
                return levelThreeCorridorArray[n];
            }
        }

        return null;
    }

    /// <summary>
    /// The counter becomes 1, not 0, because the area being generated in this call counts as the
    /// first of the new level.
    /// </summary>
    private void IncreaseLevel()
    {
        currentLevel++;
        if(currentLevel > 3)
        {
            currentLevel = 3;
        }

        areaNumberInLevel = 1;
    }
}
