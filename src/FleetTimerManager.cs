using UnityEngine;

/// <summary>
/// Same end-of-race logic as the asteroid field manager, but reading and writing the fleet course
/// record fields.
/// </summary>
public class FleetTimerManager : MonoBehaviour {
	//where the gui skin will be found
	public GUISkin gSkin;
	
	//time tracker to access time when game is at state GAMEOVER
	public GameObject timer;
	/// <summary>
	/// Latches so the timer is stopped and saving happens once per race end.
	/// </summary>
	bool stopTimer;
	
	//display a new record for the course
	bool newRecord;
	
	// Update is called once per frame
	void Update () 
	{
		if (enabled)
		{
			//check if the race is over, and stop clock if so
			if (GameData.GameState.status == GameData.GameState.State.GAMEOVER 
				|| GameData.GameState.status == GameData.GameState.State.WIN)
			{
				if (!stopTimer)
				{
					timer.SendMessage("Trigger");
					if (GameData.GameState.status == GameData.GameState.State.WIN)
					{
						SaveTime();
					}
					
					stopTimer = true;
				}
			}
		}
	}
	
	void OnGUI()
	{
		if (gSkin != null)
		{
			GUI.skin = gSkin;
		}
		
		//check if player made a new record
		if (newRecord)
		{
			GUI.Label(new Rect(Screen.width/2 - 100, 70, 200, 40), "A new record!", "LoadText");
		}
	}
	
	void SaveTime()
	{
		Timer raceTimer = (Timer)timer.GetComponent(typeof(Timer));
		// Either a faster time or a first completion counts as a new record.
		if (raceTimer.timeRecorded < GameData.GameState.bestFleetTime || !GameData.GameState.fleetCompleted)
		{
			GameData.GameState.bestFleetTime = raceTimer.timeRecorded;
			GameData.GameState.fleetCompleted = true;
			newRecord = true;
		}
		
		GameData.GameState.fleetCompleted = true;
		
		//save game
		gameObject.SendMessage("Save");
	}
}
