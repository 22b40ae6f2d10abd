/*
 * Area hooks for the manager: Spawn does nothing, and DestroySelf destroys the whole area object.
 */
using UnityEngine;

public class AreaScript : MonoBehaviour
{
    public void Spawn()
    {

    }

    public void DestroySelf()
    {
        Destroy(gameObject);
    }
}
