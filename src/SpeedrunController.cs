/*
 * Accumulates frame time while running and stores it in PlayerPrefs under "speedrun timer". A new
 * instance resumes from the stored value, and every instance starts stopped.
 */
using UnityEngine;

public class SpeedrunController : MonoBehaviour
{
	private float timer=0f;
	private bool isRunning=false;

	private void Awake()
	{
		if(PlayerPrefs.HasKey("speedrun timer")){
			ReadTimerFromMemory();
		}else{
			timer=0f;
		}
	}

	private void Update()
	{
		if(isRunning){
			// Counts only frames in which the timer is running.
			timer+=Time.deltaTime;
		}
	}

	public void StartTimer(){
		isRunning=true;
		Debug.Log("Started speedrun timer.");
	}

	public void StopTimer(){
		isRunning=false;
		Debug.Log("Stopped speedrun timer.");
	}

	public void SaveTimerToMemory(){
		PlayerPrefs.SetFloat("speedrun timer",timer);
		Debug.Log("Speedrun timer saved to memory: "+PlayerPrefs.GetFloat("speedrun timer"));
	}

	private void ReadTimerFromMemory(){
		timer=PlayerPrefs.GetFloat("speedrun timer");
		Debug.Log("Speedrun timer read from memory as = "+PlayerPrefs.GetFloat("speedrun timer"));
	}

	public void ResetTimer(){
		timer=0f;
		// Resetting also writes 0 to the stored value.
		SaveTimerToMemory();
		Debug.Log("Speedrun timer set to 0 = "+PlayerPrefs.GetFloat("speedrun timer"));
	}

	public float GetTimer(){
		return timer;
	}
}
