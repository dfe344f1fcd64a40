using UnityEngine;

/*
 * Particle One-Time Emit Script:
 * 
 * This script fires a burst of particles when the
 * attached object starts.
 * Use to bypass the Unity particle editor's "emit" checkbox,
 * which does not seem to function. 
 * 
 * Last updated: 2014-04-05
 * 
 */

public class ParticleOneTimeEmit : MonoBehaviour {
	
	
	void Start () {
		particleEmitter.Emit();
	}
	
}
