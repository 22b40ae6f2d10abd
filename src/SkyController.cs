/*
 * Keeps this object on a target's position every frame, with y either followed or pinned to 0.
 */
using UnityEngine;

public class SkyController : MonoBehaviour
{
	[SerializeField] private Transform targetTransform;
	[SerializeField] private bool followOnYAxis;

	private void Update()
	{
		if(followOnYAxis){
			transform.position=new Vector3(targetTransform.position.x, targetTransform.position.y, targetTransform.position.z);
		}else{
			transform.position=new Vector3(targetTransform.position.x, 0, targetTransform.position.z);
		}
	}
}
