using UnityEngine;
using GameData;

public class GameStateManager : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Checked because the main camera may carry no AudioSource; the MENU and PLAYING cases
		// below check it too.
		if(Camera.main.audio != null)
			Camera.main.audio.volume = GameState.bgMusicVolume;
		// Time.timeScale is set every frame from status, so other scripts change pause behaviour
		// by writing GameState.status, not timeScale.
		switch(GameState.status) {
		case GameState.State.GAMEOVER:
			Screen.showCursor = false;
			break;
		case GameState.State.MENU:
			Screen.showCursor = true;
			Time.timeScale = 0;
			if(Camera.main.audio != null)
				Camera.main.audio.Pause();
			break;
		case GameState.State.MAINMENU:
			Screen.showCursor = true;
			Time.timeScale = 1;
			break;
		case GameState.State.PAUSED:
			Screen.showCursor = true;
			Time.timeScale = 0;
			break;
		case GameState.State.PLAYING:
			Screen.showCursor = true;
			Time.timeScale = 1;
			if(Camera.main.audio != null && !Camera.main.audio.isPlaying) {
				Camera.main.audio.Play();
			}
			break;
		case GameState.State.WIN:
			Screen.showCursor = true;
			Time.timeScale = 0;
			break;
		case GameState.State.LOSE:
			Screen.showCursor = true;
			Time.timeScale = 0;
			break;
		}
	}
}
