using UnityEngine;

/// <summary>
/// Hides the effect until triggered, moves the parent along a named path, then fires a laser from
/// bigShip at this object and destroys both laser and this object after laserLiveTime.
/// </summary>
public class BigShipFireEvent : MonoBehaviour {
	//the large ship that fires
	public GameObject bigShip;
	//sound the laser makes when firing
	public AudioClip laserShot;
	//the set of line lasers to create and destroy on event
	public Transform laserLine;
	//explosion at the end of the laser path
	public Transform explosionPrefab;
	//how long the laser should be active for
	public float laserLiveTime = 2f;
	
	//control for the appearance and laser
	bool laserActive;
	float laserTime;
	Transform laser;
	
	//events for the preset path and when to trigger the explosion
	public string pathName;
	public float pathTime;
	
	// Use this for initialization
	void Start () 
	{
		//stop renderer from appearing until the ship is fired on...
		//...since no child model, just effects
		renderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		//destroys the game object containing all lasers after laser lifetime is up
		if (laserActive && Time.time - laserTime >= laserLiveTime)
		{
			// Runs only after TriggerSplosion set laser, so laser is never null here.
			Destroy(laser.gameObject);
			Destroy(gameObject);
		}
		
	}
	
	void Trigger()
	{
		//make the ship arrive for an ambush
		renderer.enabled = true;
		
		//perform the iTween motion (on path)
		iTween.MoveTo(transform.parent.gameObject, iTween.Hash("path", iTweenPath.GetPath(pathName), "time", pathTime, "movetopath", false, "orienttopath", true,
			"easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "TriggerSplosion"));
	}
	
	/// <summary>
	/// Runs as the oncomplete callback of the path move, at the end of the path.
	/// </summary>
	void TriggerSplosion()
	{
		//play the shooting sound
		bigShip.audio.PlayOneShot(laserShot);
		
		//spawn a laser set at the large ship, rotated from the ship towards this object
		laser = (Transform)Instantiate(laserLine, bigShip.transform.position, Quaternion.LookRotation(transform.position - bigShip.transform.position));
		laserActive = true;
		laserTime = Time.time;
		
		//disable the renderer at the end, its mostly just the effects that should show
		renderer.enabled = false;
		
		//spawn an explosion at the end
		Instantiate(explosionPrefab, transform.position, Quaternion.identity);
	}
}
