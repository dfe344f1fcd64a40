/*
 * Starts moving this object along a named iTween path as soon as it starts, passing the
 * inspector's settings and callback names straight into one iTween.MoveTo call.
 */
using UnityEngine;

public class FollowPath : MonoBehaviour {
	
	public enum PathFollowBasedOn { TIME, SPEED };
	
	public PathFollowBasedOn pathUnitBase;
	public string pathName;
	public float lookTime;
	public iTween.LoopType loopType;
	
	public string iTweenName = "Default";
	public float pathTimeOrSpeed = 10;
	public bool moveToPath = true;
	public bool orientToPath = true;
	public iTween.EaseType easeType = iTween.EaseType.linear;
	
	public GameObject onStartTarget;
	public string onStart;
	
	public GameObject onUpdateTarget;
	public string onUpdate;
	
	public GameObject onCompleteTarget;
	public string onComplete;
	
	public bool ignoreTimeScale;
	
	void Start() {
		StartPath();
	}
	
	void StartPath() {
		string secondKey = "time";
		// The same value is sent under whichever key is chosen: with SPEED and the default 10,
		// iTween receives "speed", 10 instead of "time", 10.
		if (pathUnitBase == PathFollowBasedOn.SPEED)
			secondKey = "speed";
		
		// Any callback target left empty falls back to this object, so callback messages are sent
		// here.
		if (onStartTarget == null)
			onStartTarget = gameObject;
		
		if (onUpdateTarget == null)
			onUpdateTarget = gameObject;
		
		if (onCompleteTarget == null)
			onCompleteTarget = gameObject;
		
		iTween.MoveTo( 
			gameObject, 
			iTween.Hash( "name", iTweenName,
					"path", iTweenPath.GetPath(pathName),
					"orienttopath", orientToPath,
					"looktime", lookTime,
					"movetopath", moveToPath,
					secondKey, pathTimeOrSpeed,
						"easetype", easeType,
					"onstarttarget", onStartTarget,
					"onstart", onStart,
					"onupdatetarget", onUpdateTarget,
					"onupdate", onUpdate,
					"oncompletetarget", onCompleteTarget,
						"oncomplete", onComplete,
						"ignoretimescale", ignoreTimeScale
				) 
		);
	}
}
