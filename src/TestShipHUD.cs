/*
 * Draws a test HUD on each GUI pass: a speed bar at the left, labelled health and shield bars on
 * either side of the screen centre, and edge arrows toward waypoints that are off screen or behind
 * the camera. OnGUI finds the Player-tagged object and its PlayerStatus every pass and keeps them
 * in fields that the drawing methods read, so those methods rely on OnGUI running first. The HUD
 * appears only while GameData.GameState.status is PLAYING.
 */
using UnityEngine;

public class TestShipHUD : MonoBehaviour {
	
	private const float thrustBoxHeight = 256.0f;
	private const float thrustBoxWidth = 32.0f;
	private const float healthBoxHeight = 16;
	private const float healthBoxWidth = 256;
	private const float shieldsBoxHeight = 16;
	private const float shieldsBoxWidth = 256;
	private const float arrowBoxHeight = 64;
	private const float arrowBoxWidth = 64;
	
	public Camera UICamera;
	public GUISkin gSkin;
	public Texture t_ThrustBarTexture;
	public Texture t_Screen;
	public Texture t_HealthBarBG;
	public Texture t_HealthBar;
	public Texture t_ShieldsBarBG;
	public Texture t_ShieldsBar;
	public Texture t_UpArrowTexture;
	public Texture t_LeftArrowTexture;
	public Texture t_RightArrowTexture;
	public Texture t_DownArrowTexture;
	
	private GameObject player;
	private PlayerStatus status;
	
	void OnGUI() {
		if(gSkin != null) {
			GUI.skin = gSkin;
		}
		else {
			Debug.LogWarning("TestShipHUD: GUI Skin missing!");
		}
		
		// This lookup runs on every OnGUI call, and Unity can make several of those per frame.
		player = GameObject.FindGameObjectWithTag("Player");
		
		// Only display the HUD if we're playing
		if(GameData.GameState.status == GameData.GameState.State.PLAYING) {
			// Get player data
			status = player.GetComponent<PlayerStatus>();
			
			// Thrust Bar
			drawThrustBar();
			
			// Health Bar
			drawHealthBar();
			
			// Shields Bar
			drawShieldsBar();
			
			drawWaypointIndicator();
		}
	}

	// Draws the ship's current thrust bar indicator
	void drawThrustBar() {
		PhysicsObject playerPhysicsObj = (PhysicsObject)player.GetComponent(typeof(PhysicsObject));
		int playerSpeed = (int)playerPhysicsObj.Velocity.magnitude;
		// Speeds under 15 count as 0, both in the label and in the bar height.
		if(playerSpeed < 15) { playerSpeed = 0; }
		// The texture hangs from the top of the 256-pixel frame, and its height comes from the
		// speed to MaxSpeed ratio. The Box is always full height.
		Rect thrustPosition = new Rect(70.0f, Screen.height / 2 - thrustBoxHeight / 2, thrustBoxWidth, thrustBoxHeight * (1.0f - (playerSpeed / playerPhysicsObj.MaxSpeed)));
		Rect thrustPositionBox = new Rect(70.0f, Screen.height / 2 - thrustBoxHeight / 2, thrustBoxWidth, thrustBoxHeight);
		GUI.Box(thrustPositionBox, "");
		GUI.DrawTexture(thrustPosition, t_ThrustBarTexture, ScaleMode.StretchToFill);

		GUI.Label(new Rect(65.0f, Screen.height / 2 + thrustBoxHeight / 2 + 15, 42, 20), playerSpeed.ToString());
	}

	// Draws the ship's current health status according to a red bar
	void drawHealthBar() {
		// Indicator for the heath bar
		float thisHealthPercentage = status.f_Health / status.f_MaxHealth;
		
		// Position & size for health indicator
		Rect thisHealthPosition = new Rect((Screen.width / 2f) - healthBoxWidth - 20, Screen.height - healthBoxHeight - 4, healthBoxWidth, healthBoxHeight);
		// The health bar ends 20 pixels left of centre. On a 1280-wide screen it spans x 364 to
		// 620, and at 75 of 100 health the fill is 0.75 * 256 = 192 pixels wide.
		Rect thisRedHealthPosition = new Rect((Screen.width / 2f) - healthBoxWidth - 20, Screen.height - healthBoxHeight - 4, thisHealthPercentage * healthBoxWidth, healthBoxHeight);
		
		// Position for the health label
		Rect thisHealthIndicatorPosition = new Rect((Screen.width / 2f) - healthBoxWidth - 20, Screen.height - 40, 100, 20);
		
		// The label's 20-pixel box ends at Screen.height minus 20, which is exactly where the bar
		// begins; the bar then runs down to 4 pixels above the bottom.
		GUI.Label(thisHealthIndicatorPosition, "Health");
		GUI.DrawTexture(thisHealthPosition, t_HealthBarBG, ScaleMode.StretchToFill);
		GUI.DrawTexture(thisRedHealthPosition, t_HealthBar, ScaleMode.StretchToFill);
	}

	// Draws the ship's current shields status according to a red bar
	void drawShieldsBar() {
		// Indicator for the shield bar
		float thisShieldsPercentage = status.f_Shields / status.f_MaxShields;
		
		// Position & size for shields indicator
		Rect thisShieldsPosition = new Rect((Screen.width / 2f) + 20, Screen.height - shieldsBoxHeight - 4, shieldsBoxWidth, shieldsBoxHeight);
		// This mirrors the health bar, starting 20 pixels right of centre, so the two bars leave a
		// 40-pixel gap. On a 1280-wide screen it spans x 660 to 916.
		Rect thisRedShieldsPosition = new Rect((Screen.width / 2f) + 20, Screen.height - shieldsBoxHeight - 4, thisShieldsPercentage * shieldsBoxWidth, shieldsBoxHeight);
		
		// Position for the shields label
		Rect thisShieldsIndicatorPosition = new Rect((Screen.width / 2f) + 20, Screen.height -40, 100, 20);
		
		GUI.Label(thisShieldsIndicatorPosition, "Shields");
		GUI.DrawTexture(thisShieldsPosition, t_ShieldsBarBG, ScaleMode.StretchToFill);
		GUI.DrawTexture(thisRedShieldsPosition, t_ShieldsBar, ScaleMode.StretchToFill);
	}
	
	void drawWaypointIndicator () {
		//Getting waypoint world location
		GameObject[] waypoints = GameObject.FindGameObjectsWithTag("Waypoint");
		
		foreach ( GameObject currentWaypoint in waypoints )
		{
			// Waypoints with a disabled renderer are skipped, and an arrow is drawn only when the
			// projection falls outside the camera or behind it.
			if(currentWaypoint.renderer.enabled)
			{
				//waypoint world to ship in screen
				Vector3 waypointPosition = UICamera.WorldToScreenPoint(currentWaypoint.transform.position);
				if((waypointPosition.x < 0) || (waypointPosition.x > UICamera.pixelWidth)
					 	|| (waypointPosition.y < 0) || (waypointPosition.y > UICamera.pixelHeight) || waypointPosition.z < 0f)
				{

					float x = waypointPosition.x;
					// GUI y runs downward while screen y runs upward, hence the flip.
					float y = UICamera.pixelHeight - waypointPosition.y;
					Texture t_tempArrowTexture = t_LeftArrowTexture;
					float fTopOfScreenLimit = UICamera.pixelHeight - thrustBoxWidth;
					// Waypoints less than 96 pixels from the bottom get a down arrow whose lower
					// edge sits 32 pixels above the bottom edge.
					if(waypointPosition.y < thrustBoxWidth + arrowBoxHeight)
					{
						y = fTopOfScreenLimit - arrowBoxHeight;
						t_tempArrowTexture = t_DownArrowTexture;
					}
					
					if(waypointPosition.y > UICamera.pixelHeight)
					{
						y = 0;
						t_tempArrowTexture = t_UpArrowTexture;
					}
					
					// Running after the vertical checks, these replace the texture, so horizontal
					// direction wins for corners.
					if(waypointPosition.x < 0f)
					{
						x = 0;
						t_tempArrowTexture = t_LeftArrowTexture;
					}
					
					if(waypointPosition.x > UICamera.pixelWidth)
					{
						x = UICamera.pixelWidth - arrowBoxWidth;
						t_tempArrowTexture = t_RightArrowTexture;
					}
					
					if(waypointPosition.z < 0f)
					{
						if(waypointPosition.x >= UICamera.pixelWidth/2)
						{
							x = 0;
							t_tempArrowTexture = t_LeftArrowTexture;
						}
						else
						{
							x = UICamera.pixelWidth - arrowBoxWidth;
							t_tempArrowTexture = t_RightArrowTexture;
						}
						// Behind-camera points are mirrored vertically within the arrow range. On
						// a 768-high camera, projected (300, 500) gives GUI y 268, then 736 - 64 -
						// 268 = 404; because 300 is left of centre, a right arrow goes at
						// pixelWidth - 64.
						y = fTopOfScreenLimit - arrowBoxHeight - y;
					}
					
					Rect waypointIndicatorPosition = new Rect(x, y, arrowBoxWidth, arrowBoxHeight);
					
					GUI.DrawTexture(waypointIndicatorPosition, t_tempArrowTexture, ScaleMode.ScaleToFit);
				}
			}
		}
	}
}
