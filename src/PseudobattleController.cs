/*
 * Turns off the player's fast movement when the player enters this trigger.
 */
using UnityEngine;

public class PseudobattleController : MonoBehaviour
{
	private void OnTriggerEnter(Collider other) {
		if(other.CompareTag("Player")){
			other.transform.parent.GetComponent<PlayerMovement>().StopFastMovement();
		}
	}
}
