using UnityEngine;

/// <summary>
/// Stops the race timer once on GAMEOVER or WIN, and on WIN stores the time as the course best if
/// it beats it or if it is the first finish.
/// </summary>
public class AstFieldTimerManager : MonoBehaviour {
	//where the gui skin will be found
	public GUISkin gSkin;
	
	//time tracker to access time when game is at state GAMEOVER
	public GameObject timer;
	/// <summary>
	/// Latches so the Trigger message and saving happen once, even though the end state lasts many
	/// frames.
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
		// The completed flag check lets the first finish set a record whatever the stored best is.
		if (raceTimer.timeRecorded < GameData.GameState.bestAstFieldTime || !GameData.GameState.astFieldCompleted)
		{
			GameData.GameState.bestAstFieldTime = raceTimer.timeRecorded;
			GameData.GameState.astFieldCompleted = true;
			newRecord = true;
		}
		
		GameData.GameState.astFieldCompleted = true;
		
		//save game
		gameObject.SendMessage("Save");
	}
}
