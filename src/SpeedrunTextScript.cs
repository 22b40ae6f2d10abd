/*
 * Shows the final run time once, on creation. It stops and saves the timer, formats it, and
 * appends a fast-mode note when the "has used fast mode" pref is 1.
 */
using System;
using TMPro;
using UnityEngine;

public class SpeedrunTextScript : MonoBehaviour
{
	private SpeedrunController speedrunController;
	private TextMeshProUGUI text;

	private void Awake() {
		speedrunController=GameObject.FindWithTag("Persistent Container").GetComponent<SpeedrunController>();
		speedrunController.StopTimer();
		speedrunController.SaveTimerToMemory();
		text=GetComponent<TextMeshProUGUI>();
		TimeSpan interval = TimeSpan.FromSeconds(speedrunController.GetTimer());
		// Example: 3723.5 seconds shows as "1h 02m 03s 500ms". The hours field covers 0 to 23, so
		// whole days are dropped.
		string formattedTime = string.Format("{0:0}h {1:00}m {2:00}s {3:000}ms", interval.Hours, interval.Minutes, interval.Seconds, interval.Milliseconds);
		if(PlayerPrefs.HasKey("has used fast mode") && PlayerPrefs.GetInt("has used fast mode")==1){
			text.text="Time: "+formattedTime+" (fast mode)";
		}else{
			text.text="Time: "+formattedTime;
		}
	}
}
