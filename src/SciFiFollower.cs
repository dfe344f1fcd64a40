/*
 * On start, moves this object along the SciFiFighter path over 15 seconds, facing forward.
 */
using UnityEngine;

public class SciFiFollower : MonoBehaviour {

	// Use this for initialization
	void Start () {
iTween.MoveTo(gameObject,iTween.Hash("path",iTweenPath.GetPath("SciFiFighter"),"time",15,"easetype",iTween.EaseType.easeInOutSine,"orientToPath",true,"lookTime",0.5f));
	}

}
