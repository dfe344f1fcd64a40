using UnityEngine;
using GameData;

// This class was created in the hope that it would assist the artists 
// because they can see the game's data variables, especially the game state, while playing.
// As such, I don't expect it to have any other use (hopefully).

public class GameDataVars : MonoBehaviour {

	/// <summary>
	/// Mirrors of GameState fields for inspector viewing; writes here are overwritten every frame
	/// and never reach GameState.
	/// </summary>
	public GameState.State status;
	public GameState.IngameMenuState ingameMenuState;
	public GameState.MainMenuState mainMenuState;
	public bool inUIElement;
	
	public bool playerControl;
	public bool playerLook;
	public bool playerStrafe;
	public bool playerAccelerate;

	public bool tutorialCompleted;
	public bool graveyardCompleted ;
	public bool fleetCompleted ;
	public bool astFieldCompleted ;

	public float bestTutorialTime;
	public float bestGraveyardTime ;
	public float bestFleetTime ;
	public float bestAstFieldTime ;
	
	public string profileName ;
	public GameState.TextSpeedOptions textSpeed ;
	public bool showTips ;
	public bool showConfirmationPopups ;
	
	public float bgMusicVolume ;
	public float fxVolume ;

	// Update is called once per frame
	void Update () {
		status = GameState.status;
		ingameMenuState = GameState.ingameMenuState;
		mainMenuState = GameState.mainMenuState;
		inUIElement = GameState.inUIElement;
		
		playerControl = GameState.playerControl;
		playerLook = GameState.playerLook;
		playerStrafe = GameState.playerStrafe;
		playerAccelerate = GameState.playerAccelerate;

		tutorialCompleted = GameState.tutorialCompleted;
		graveyardCompleted = GameState.graveyardCompleted;
		fleetCompleted = GameState.fleetCompleted;
		astFieldCompleted = GameState.astFieldCompleted;

		bestTutorialTime = GameState.bestTutorialTime;
		bestGraveyardTime = GameState.bestGraveyardTime;
		bestFleetTime = GameState.bestFleetTime;
		bestAstFieldTime = GameState.bestAstFieldTime;

		profileName = GameState.profileName;
		textSpeed = GameState.textSpeed;
		showTips = GameState.showTips;
		showConfirmationPopups = GameState.showConfirmationPopups;

		bgMusicVolume = GameState.bgMusicVolume;
		fxVolume = GameState.fxVolume;
	}
}
