using UnityEngine;

/*
 * Particle One-Time Emit Script:
 * 
 * This script fires a burst of particles when the
 * attached object starts and again every frame.
 * Use to bypass the Unity particle editor's "emit" checkbox,
 * which does not seem to function. 
 * 
 * Last updated: 2014-04-05
 * 
 */

public class ParticleOneTimeEmit : MonoBehaviour {
	
	
	void Start () {
		// Emits once on start and then again every frame in Update, not only once.
		particleEmitter.Emit();
	}
	
	void Update ()
	{
		particleEmitter.Emit();
	}
	
}
