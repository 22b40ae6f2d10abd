/*
 * Destroys this object if another GameObject has the same name, including inactive ones; otherwise
 * it keeps the object across scene loads.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;

public class DontDestroyOnLoad : MonoBehaviour
{
    private void Awake()
    {
        GameObject[] objs = Resources.FindObjectsOfTypeAll<GameObject>().Where(obj => obj.name == name).ToArray();
        if(objs.Count() > 1)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }
}
