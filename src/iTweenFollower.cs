/*
 * On start, moves this object along the flight path over 90 seconds, facing forward.
 */
using UnityEngine;

public class iTweenFollower : MonoBehaviour {

	// Use this for initialization
	void Start () {
iTween.MoveTo(gameObject,iTween.Hash("path",iTweenPath.GetPath("flight"),"time",90,"easetype",iTween.EaseType.easeInOutSine,"orientToPath",true,"lookTime",0.5f));
	}
}
