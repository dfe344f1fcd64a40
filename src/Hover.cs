/*
 * Bobs the object along y on a sine wave around the position saved in Start, in world or local
 * space.
 */
using UnityEngine;

public class Hover : MonoBehaviour {

	public float amplitude = 10;
	public float frequency = 1;
	public bool worldSpace = true;

	private Vector3 initWorldPosition;
	private Vector3 initLocalPosition;
	// Use this for initialization
	void Start () {
		initWorldPosition = transform.position;
		initLocalPosition = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		if(this.enabled) {
			if(worldSpace) {
				Vector3 pos = initWorldPosition;
				// Frequency is in radians per second: at 1 a full cycle takes about 6.28 s, and y
				// swings by ±amplitude.
				pos.y += amplitude * Mathf.Sin(Time.time*frequency);
				transform.position = pos;
			} else {
				Vector3 pos = initLocalPosition;
				pos.y += amplitude * Mathf.Sin(Time.time*frequency);
				transform.localPosition = pos;
			}
		}
	}
}
