/*
 * Draws the in-play HUD on each GUI pass: a speed bar at the left, a shield image picked from a
 * texture array by the shield ratio, and edge arrows toward waypoints that are off screen or
 * behind the camera. OnGUI finds the Player-tagged object and its PlayerStatus every pass and
 * stores them in fields that the drawing methods read, so those methods rely on OnGUI running
 * first. Nothing is drawn unless GameData.GameState.status is PLAYING.
 */
using UnityEngine;

public class ShipHUD : MonoBehaviour {
	
	private const float thrustBoxHeight = 256.0f;
	private const float thrustBoxWidth = 32.0f;
	private const float healthBoxHeight = 16;
	private const float healthBoxWidth = 512;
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
	/// <summary>
	/// Indexed by the shield ratio times 50, rounded up, so shields from empty to full need entries
	/// 0 through 50.
	/// </summary>
	public Texture[] t_Shields;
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
		
		player = GameObject.FindGameObjectWithTag("Player");
		
		// Only display the HUD if we're playing
		if(GameData.GameState.status == GameData.GameState.State.PLAYING && enabled) {
			// Get player data
			status = player.GetComponent<PlayerStatus>();
			
			// Thrust Bar
			drawThrustBar();
			
			// Shields Bar
			drawShieldsBar();
			
			drawWaypointIndicator();
		}
	}

	// Draws the ship's current thrust bar indicator
	void drawThrustBar() {
		PhysicsObject playerPhysicsObj = (PhysicsObject)player.GetComponent(typeof(PhysicsObject));
		int playerSpeed = (int)playerPhysicsObj.Velocity.magnitude;
		// Speed is truncated to whole units, and anything below 15 is shown and scaled as 0.
		if(playerSpeed < 15) { playerSpeed = 0; }
		// The texture is anchored to the top of the frame, and its height comes from
		// thrustBoxHeight and speed over MaxSpeed. The Box behind it always spans the full 256
		// pixels.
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
		Rect thisHealthPosition = new Rect((Screen.width / 2f) - ((healthBoxWidth / 2)), Screen.height - healthBoxHeight - 4, healthBoxWidth, healthBoxHeight);
		// This is a centred 512-pixel bar whose bottom is 4 pixels above the screen edge. Its fill
		// width is the health ratio of 512, so half health draws 256 pixels.
		Rect thisRedHealthPosition = new Rect((Screen.width / 2f) - ((healthBoxWidth / 2)), Screen.height - healthBoxHeight - 4, thisHealthPercentage * healthBoxWidth, healthBoxHeight);
		
		// Position for the health label
		Rect thisHealthIndicatorPosition = new Rect((Screen.width / 2f) - ((healthBoxWidth / 2)), Screen.height - 40, 100, 20);
		
		GUI.DrawTexture(thisHealthPosition, t_HealthBarBG, ScaleMode.StretchToFill);
		GUI.DrawTexture(thisRedHealthPosition, t_HealthBar, ScaleMode.StretchToFill);
	}

	// Draws the ship's current shields status
	void drawShieldsBar() {
		// Indicator for the shield bar
		float shieldPercentage = status.f_Shields / status.f_MaxShields;
		// For example, 37 of 100 shields gives 0.37 * 50 = 18.5, rounded up to image 19. Any
		// positive shield picks at least image 1, and only exactly zero picks image 0.
		int shieldImageIndex = Mathf.CeilToInt(shieldPercentage * 50);

		// Position & size for shields indicator
		Rect shieldPosition = new Rect((Screen.width / 2f) - 400.0f, Screen.height-85, 800.0f, 90.0f);
		GUI.DrawTexture(shieldPosition, t_Shields[shieldImageIndex], ScaleMode.StretchToFill);
	}
	
	void drawWaypointIndicator () {
		//Getting waypoint world location
		GameObject[] waypoints = GameObject.FindGameObjectsWithTag("Waypoint");
		
		foreach ( GameObject currentWaypoint in waypoints )
		{
			// Only waypoints with an enabled renderer get an arrow, and ones on screen in front of
			// the camera get none.
			if(currentWaypoint.renderer.enabled)
			{
				//waypoint world to ship in screen
				Vector3 waypointPosition = UICamera.WorldToScreenPoint(currentWaypoint.transform.position);
				if((waypointPosition.x < 0) || (waypointPosition.x > UICamera.pixelWidth)
					 	|| (waypointPosition.y < 0) || (waypointPosition.y > UICamera.pixelHeight) || waypointPosition.z < 0f)
				{

					float x = waypointPosition.x;
					// Screen y counts up from the bottom while GUI y counts down from the top, so
					// y is flipped here.
					float y = UICamera.pixelHeight - waypointPosition.y;
					Texture t_tempArrowTexture = t_LeftArrowTexture;
					
					// Arrows stay thrustBoxWidth (32) pixels above the bottom edge. On a
					// 768-pixel-high camera the limit is 736, so a down arrow is drawn at y 672.
					float fTopOfScreenLimit = UICamera.pixelHeight - thrustBoxWidth;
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
					
					// The horizontal checks run after the vertical ones and replace the texture,
					// so a waypoint past a corner gets a left or right arrow.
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
						// Behind the camera the projection is mirrored, so the arrow goes to the
						// side opposite the projected x. On a 1024-wide camera, a projected x of
						// 700 puts a left arrow at x 0.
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
						y = fTopOfScreenLimit - arrowBoxHeight - y;
					}
					
					Rect waypointIndicatorPosition = new Rect(x, y, arrowBoxWidth, arrowBoxHeight);
					
					GUI.DrawTexture(waypointIndicatorPosition, t_tempArrowTexture, ScaleMode.ScaleToFit);
				}
			}
		}
	}
}
