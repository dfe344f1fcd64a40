/*
 * Shows an on-screen clock that each Trigger message alternately starts and stops, reading live
 * elapsed time while running and the frozen span after stopping.
 */
using UnityEngine;

public class Timer : MonoBehaviour {
	public GUISkin gSkin;
	
	private bool timing;
	private float startTime;
	private float finishTime;
	
	public float timeRecorded {
		get {
			if (timing) {
				return Time.time - startTime;
			} else {
				return finishTime - startTime;
			}
		}
	}
	
	public string timeString {
		get {
			// Formats minutes and seconds, so 125 seconds gives 2:05; minutes wrap back to 0 after
			// an hour.
			return string.Format("{0:0}:{1:00}", Mathf.Floor(timeRecorded/60)%60, Mathf.Floor(timeRecorded)%60);
		}
	}

	void OnGUI() {
		if (gSkin != null) {
			GUI.skin = gSkin;
		}
		
		if (enabled) {
			GUI.Label(new Rect(Screen.width/2 - 100, 20, 200, 40), timeString, "Timer");
		}
	}

	void Trigger() {
		if (enabled) {
			if (!timing) {
				startTime = Time.time;
			} else {
				finishTime = Time.time;
			}
			timing = !timing;
		}
	}
}
