using UnityEngine;

/// <summary>
/// Every refire period, aims laserGun at a randomly chosen ship and sends it Fire.
/// </summary>
public class ShipAttack : MonoBehaviour {
	//to store the nearby ship reference and gun reference
	public GameObject[] shipsToAttack;
	public GameObject laserGun;
	
	//for when to refire the gun cyle
	float f_NextFire;
	public float f_MinRefireDelay = 5f;
	public float f_MaxRefireDelay = 8f;
	
	// Update is called once per frame
	void Update () 
	{
		//check to reload weapon cycle and when to target next ship
		if (Time.time >= f_NextFire)
		{
			
			//make the gun look at a random ship
			int targetShip = Random.Range(0, shipsToAttack.Length);
			// The integer Random.Range excludes the upper bound, so the index stays within the
			// array; an empty array throws here.
			laserGun.transform.LookAt(shipsToAttack[targetShip].transform);
			
			//fire the gun
			laserGun.SendMessage("Fire");
			
			//reload
			f_NextFire = Time.time + Random.Range(f_MinRefireDelay, f_MaxRefireDelay);
		}
		
		
	}
}
