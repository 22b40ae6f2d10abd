/*
 * Runs one battle room. Entering its trigger starts the battle once: the enter door closes,
 * OnBattleStarted fires, the room's NPC children spawn and battle music may start. Each
 * DecreaseNumberOfNpcs call counts one NPC down. Reaching zero removes the exit door, raises
 * OnBattleEnded and may switch back to area music.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoomController : MonoBehaviour
{
	[SerializeField, Tooltip("The music that will be played AFTER the battle ends.")] private AudioClip areaMusicClip;
	[SerializeField, Tooltip("The music that will be played during the battle.")] private AudioClip battleMusicClip;
	[SerializeField] private bool shouldPlayBattleMusic;
	private GameObject enterDoor;
	private GameObject exitDoor;

	private int numberOfNpcs=0;
	private List<EnemyStateMachine> enemyScriptList = new List<EnemyStateMachine>();
	private MusicPlayerScript musicPlayerScript;
	private bool hasBattleStarted=false;

	public event EventHandler OnBattleStarted;
	public event EventHandler OnBattleEnded;

	private void Awake()
	{
		musicPlayerScript=GameObject.FindWithTag("Music Player").GetComponent<MusicPlayerScript>();
		enterDoor = transform.Find("Enter Door").gameObject;
		exitDoor = transform.Find("Exit Door").gameObject;
		enterDoor.SetActive(false);
		exitDoor.SetActive(true);
		// Only direct children tagged NPC are counted and spawned.
		for(int i=0 ; i < transform.childCount ; i++){
			Transform child=transform.GetChild(i);
			if(child.CompareTag("NPC")){
				numberOfNpcs++;
				enemyScriptList.Add(child.GetComponent<EnemyStateMachine>());
			}
		}
	}

	private void OnTriggerEnter(Collider other) {
		if(other.CompareTag("Player")){
			if(!hasBattleStarted){
				StartBattle();
			}
		}
	}

	public void DecreaseNumberOfNpcs(){
		numberOfNpcs--;
		// The check is less than or equal to zero, so calls past zero end the battle again and
		// raise OnBattleEnded once more.
		if(numberOfNpcs<=0){
			EndBattle();
		}
	}

	private void StartBattle(){
		hasBattleStarted=true;
		enterDoor.SetActive(true);
		// Listeners hear the start before the enemies spawn.
		OnBattleStarted?.Invoke(this, EventArgs.Empty);
		foreach(EnemyStateMachine enemy in enemyScriptList){
			enemy.Spawn();
		}
		if(shouldPlayBattleMusic){
			musicPlayerScript.StartCoroutine("ChangeToBattleMusic",battleMusicClip);
		}
	}

	private void EndBattle(){
		exitDoor.SetActive(false);
		OnBattleEnded?.Invoke(this, EventArgs.Empty);
		if(shouldPlayBattleMusic){
			musicPlayerScript.StartCoroutine("ChangeToAreaMusic",areaMusicClip);
		}
	}
}
