/*
 * Holds global game state in static fields that every script shares. PlayerStatus and
 * FirstPersonCamera write status, and GameStateManager reads it each frame to set the cursor, time
 * scale and music. The player flags gate which parts of PhysicsController's input take effect.
 */
using UnityEngine;

namespace GameData
{
public static class GameState {
	public enum State {PLAYING, PAUSED, MAINMENU, MENU, GAMEOVER, WIN, LOSE, OPTIONS}
	public static State status = State.PLAYING;
	
	public enum IngameMenuState {MAIN, OPTIONS, RESTART, ABORT, QUIT}
	public static IngameMenuState ingameMenuState = IngameMenuState.MAIN;

	public enum MainMenuState {MAIN, LOAD, OPTIONS, CREDITS, CONTROLS, STORY, NEWGAME, CONFIRMNEW}
	public static MainMenuState mainMenuState = MainMenuState.MAIN;
	
	public static bool inUIElement = false;

	public static bool playerControl = true;
	public static bool playerLook = true;
	public static bool playerStrafe = true;
	public static bool playerAccelerate = true;

	public static bool tutorialCompleted = false;
	public static bool graveyardCompleted = false;
	public static bool fleetCompleted = false;
	public static bool astFieldCompleted = false;

	public static float bestTutorialTime = 0f;
	public static float bestGraveyardTime = 0f;
	public static float bestFleetTime = 0f;
	public static float bestAstFieldTime = 0f;
	public static bool newGame = true;

	public static string profileName = "Grunt";
	/// <summary>
	/// The values are explicit integers, so a cast yields 10, 20 or 10000.
	/// </summary>
	public enum TextSpeedOptions {NORMAL=10, FAST=20, INSTANT=10000}
	public static TextSpeedOptions textSpeed = TextSpeedOptions.NORMAL;
	public static bool showTips = true;
	public static bool showConfirmationPopups = true;

	/// <summary>
	/// GameStateManager assigns bgMusicVolume to the main camera's AudioSource.volume every frame,
	/// and PlayerStatus passes fxVolume as the volume of the death sound.
	/// </summary>
	public static float bgMusicVolume = 100f;
	public static float fxVolume = 100f;
}
}
