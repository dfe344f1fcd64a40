/*
 * Runs only in PLAYING. Each frame it rebuilds the list of weapon components on this object and
 * its children, sets this object as their owner, and broadcasts Fire and AltFire messages tagged
 * with the button phase.
 */
using UnityEngine;
using GameData;
using GameData.Weapons;

public class WeaponModule : MonoBehaviour {

	private WeaponBehavior[] a_Weapons;

	public int WeaponsEquipped {
		get { return a_Weapons.Length; }
	}

	public WeaponBehavior this[int index] {
		get { return a_Weapons[index]; }
	}

	// Update is called once per frame
	void Update () {
		if(GameState.status != GameState.State.PLAYING)
			return;

		Component[] weaponComponents = GetComponentsInChildren(typeof(WeaponBehavior));
		// Array.Resize allocates the array while it is still null and matches the count as weapons
		// are added or removed.
		System.Array.Resize(ref a_Weapons, weaponComponents.Length);

		for(int i = 0; i < weaponComponents.Length; ++i) {
			a_Weapons[i] = (WeaponBehavior)weaponComponents[i];
			a_Weapons[i].Owner = gameObject;
		}

		// The else-if chain sends at most one Fire message per frame; the frame of the press sends
		// BUTTONDOWN rather than BUTTONHELD.
		if(Input.GetButtonDown("Fire1")) {
			BroadcastMessage("Fire",WeaponFireState.BUTTONDOWN);
		} else if(Input.GetButton("Fire1")) {
			BroadcastMessage("Fire",WeaponFireState.BUTTONHELD);
		} else if(Input.GetButtonUp("Fire1")) {
			BroadcastMessage("Fire",WeaponFireState.BUTTONUP);
		}

		if(Input.GetButtonDown("Fire2")) {
			BroadcastMessage("AltFire",WeaponFireState.BUTTONDOWN);
		} else if(Input.GetButton("Fire2")) {
			BroadcastMessage("AltFire",WeaponFireState.BUTTONHELD);
		} else if(Input.GetButtonUp("Fire2")) {
			BroadcastMessage("AltFire",WeaponFireState.BUTTONUP);
		}
	}
}
