/*
 * Writes the profile name, best times, text speed, tip and popup toggles, and volumes from
 * GameData.GameState into PlayerPrefs when a Save message arrives.
 */
using UnityEngine;

public class SaveGameManager : MonoBehaviour {

	void Save() {
		// Save the options
		PlayerPrefs.SetString("profileName", GameData.GameState.profileName);
		PlayerPrefs.SetFloat("bestTutorialTime", GameData.GameState.bestTutorialTime);
		PlayerPrefs.SetFloat("bestGraveyardTime", GameData.GameState.bestGraveyardTime);
		PlayerPrefs.SetFloat("bestFleetTime", GameData.GameState.bestFleetTime);
		PlayerPrefs.SetFloat("bestAstFieldTime", GameData.GameState.bestAstFieldTime);
		
		int textSpeedCode = 1;
		// Text speed is stored as a code: FAST as 2, INSTANT as 3, and any other setting as 1.
		switch(GameData.GameState.textSpeed) {
		case GameData.GameState.TextSpeedOptions.FAST:
			textSpeedCode = 2;
			break;
		case GameData.GameState.TextSpeedOptions.INSTANT:
			textSpeedCode = 3;
			break;
		default:
			textSpeedCode = 1;
			break;
		}
		PlayerPrefs.SetInt("textSpeed", textSpeedCode);
		
		// PlayerPrefs has no boolean setter, so true is stored as 1 and false as 0.
		PlayerPrefs.SetInt("showTips", GameData.GameState.showTips ? 1 : 0);
		PlayerPrefs.SetInt("showConfirmationPopups", GameData.GameState.showConfirmationPopups ? 1 : 0);
		
		PlayerPrefs.SetFloat("bgMusicVolume", GameData.GameState.bgMusicVolume);
		PlayerPrefs.SetFloat("fxVolume", GameData.GameState.fxVolume);
	}
}
