// Small working replacement for iTween (not its code), written from the game's calls: MoveTo, RotateTo, the camera fade, Hash and Stop.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One tween: a component on the tweened object, driven by its own Update, that destroys itself
/// when done. The static methods make them.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutQuad, easeInOutQuad, easeInOutSine }
	public enum LoopType { none, loop, pingPong }

	enum Kind { Move, Rotate, Fade }

	/// <summary>The full-screen fade object made by CameraFadeAdd.</summary>
	public static GameObject cameraFade;

	// Tweens made and not yet finished or stopped.
	static readonly List<iTween> live = new List<iTween>();

	Kind kind;
	Hashtable args;
	EaseType ease;
	float delayLeft, duration, elapsed, lastRealtime;
	bool started, done;

	// Move: the points, with the path length up to each one.
	List<Vector3> points;
	float[] along;
	// Rotate and fade: the ends, read when the tween starts. CameraFadeFrom fixes the start alpha.
	Quaternion fromRotation, toRotation;
	float fromAlpha, toAlpha;
	float? fixedFromAlpha;

	/// <summary>
	/// Key/value pairs into a Hashtable; keys are stored lowercased so they match without regard to
	/// case.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		return table;
	}

	public static void Init(GameObject target)
	{
		// Nothing to prepare: each tween adds its own component when it is made.
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	/// <summary>
	/// Moves along "path" (from the current position when movetopath, the default) or straight to
	/// "position".
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3[] path = args["path"] as Vector3[];
		if ((path == null || path.Length == 0) && !(args["position"] is Vector3))
		{
			Debug.LogError("iTween.MoveTo: no path or position given");
			return;
		}
		Launch(target, args, Kind.Move);
	}

	public static void RotateTo(GameObject target, Vector3 rotation, float time)
	{
		RotateTo(target, Hash("rotation", rotation, "time", time));
	}

	/// <summary>
	/// Turns to the world rotation given by the "rotation" Euler angles.
	/// </summary>
	public static void RotateTo(GameObject target, Hashtable args)
	{
		if (!(args["rotation"] is Vector3))
		{
			Debug.LogError("iTween.RotateTo: no rotation given");
			return;
		}
		Launch(target, args, Kind.Rotate);
	}

	/// <summary>
	/// Makes the fade object (a blank full-screen texture, black, alpha 0) unless a live one
	/// exists, and returns it.
	/// </summary>
	public static GameObject CameraFadeAdd()
	{
		if (cameraFade == null)
		{
			cameraFade = new GameObject("iTween Camera Fade");
			GUITexture screen = cameraFade.AddComponent<GUITexture>();
			screen.texture = new Texture2D(1, 1);
			screen.color = new Color(0f, 0f, 0f, 0f);
		}
		return cameraFade;
	}

	public static void CameraFadeTo(float amount, float time)
	{
		CameraFadeTo(Hash("amount", amount, "time", time));
	}

	/// <summary>
	/// Tweens the fade's alpha to "amount".
	/// </summary>
	public static void CameraFadeTo(Hashtable args)
	{
		Launch(CameraFadeAdd(), args, Kind.Fade);
	}

	public static void CameraFadeFrom(float amount, float time)
	{
		CameraFadeFrom(Hash("amount", amount, "time", time));
	}

	/// <summary>
	/// Sets the fade's alpha to "amount" at once and tweens it back to 0.
	/// </summary>
	public static void CameraFadeFrom(Hashtable args)
	{
		float amount = GetFloat(args, "amount", 0f);
		SetAlpha(CameraFadeAdd().GetComponent<GUITexture>(), amount);
		Hashtable back = (Hashtable)args.Clone();
		back["amount"] = 0f;
		iTween tween = Launch(cameraFade, back, Kind.Fade, false);
		tween.fixedFromAlpha = amount;
		tween.StepIfInstant();
	}

	/// <summary>
	/// Ends every tween at once, without callbacks.
	/// </summary>
	public static void Stop()
	{
		foreach (iTween tween in live.ToArray())
			if (tween != null)
				tween.Kill();
		live.Clear();
	}

	/// <summary>
	/// Ends the tweens on one object, without callbacks.
	/// </summary>
	public static void Stop(GameObject target)
	{
		live.RemoveAll(tween => tween == null);
		foreach (iTween tween in live.ToArray())
			if (tween.gameObject == target)
				tween.Kill();
	}

	static iTween Launch(GameObject target, Hashtable args, Kind kind, bool stepIfInstant = true)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.ease = ReadEase(args["easetype"]);
		tween.delayLeft = GetFloat(args, "delay", 0f);
		tween.lastRealtime = Time.realtimeSinceStartup;
		live.Add(tween);
		if (stepIfInstant)
			tween.StepIfInstant();
		return tween;
	}

	// With no delay and no time the tween applies during the call that made it (HangerNavigation
	// relies on its camera being placed at once).
	void StepIfInstant()
	{
		if (delayLeft <= 0f && GetFloat(args, "speed", 0f) <= 0f && GetFloat(args, "time", 1f) <= 0f)
			Step(0f);
	}

	void Update()
	{
		if (done)
			return;
		float dt = Time.deltaTime;
		if (GetBool(args, "ignoretimescale", false))
		{
			dt = Time.realtimeSinceStartup - lastRealtime;
			lastRealtime = Time.realtimeSinceStartup;
		}
		Step(dt);
	}

	void Step(float dt)
	{
		if (!started)
		{
			delayLeft -= dt;
			if (delayLeft > 0f)
				return;
			dt = -delayLeft;
			Begin();
			if (done)
				return;
		}
		elapsed += dt;
		float part = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		Apply(part >= 1f ? 1f : Ease(ease, part), dt);
		Send("onupdate", null);
		if (part >= 1f && !done)
		{
			Kill();
			Send("oncomplete", args["oncompleteparams"]);
		}
	}

	// Ends the tweens of the same kind on this object made before this one (running or still
	// waiting: a later call takes over), reads the start values and the duration, and sends onstart.
	void Begin()
	{
		started = true;
		foreach (iTween other in live.ToArray())
		{
			if (other == this)
				break;
			if (other != null && !other.done && other.kind == kind && other.gameObject == gameObject)
				other.Kill();
		}
		duration = GetFloat(args, "time", 1f);
		if (kind == Kind.Move)
		{
			points = new List<Vector3>();
			Vector3[] path = args["path"] as Vector3[];
			if (path == null || path.Length == 0 || GetBool(args, "movetopath", true))
				points.Add(transform.position);
			if (path != null && path.Length > 0)
				points.AddRange(path);
			else
				points.Add((Vector3)args["position"]);
			along = new float[points.Count];
			for (int i = 1; i < points.Count; i++)
				along[i] = along[i - 1] + Vector3.Distance(points[i - 1], points[i]);
			float speed = GetFloat(args, "speed", 0f);
			if (speed > 0f)
				duration = along[points.Count - 1] / speed;
		}
		else if (kind == Kind.Rotate)
		{
			fromRotation = transform.rotation;
			toRotation = Quaternion.Euler((Vector3)args["rotation"]);
		}
		else
		{
			fromAlpha = fixedFromAlpha ?? GetComponent<GUITexture>().color.a;
			toAlpha = GetFloat(args, "amount", 0f);
		}
		Send("onstart", null);
	}

	// Puts the object at eased progress e (exactly at the end when e is 1).
	void Apply(float e, float dt)
	{
		if (kind == Kind.Move)
		{
			float distance = e * along[points.Count - 1];
			transform.position = PointAt(distance);
			Look(distance, dt);
		}
		else if (kind == Kind.Rotate)
			transform.rotation = e >= 1f ? toRotation : Quaternion.Slerp(fromRotation, toRotation, e);
		else
			SetAlpha(GetComponent<GUITexture>(), e >= 1f ? toAlpha : Mathf.Lerp(fromAlpha, toAlpha, e));
	}

	// The point at this distance along the path, piecewise linear.
	Vector3 PointAt(float distance)
	{
		int last = points.Count - 1;
		if (distance >= along[last])
			return points[last];
		for (int i = 1; i < last; i++)
			if (distance <= along[i])
				return Lerp(i, distance);
		return Lerp(last, distance);
	}

	Vector3 Lerp(int i, float distance)
	{
		float segment = along[i] - along[i - 1];
		return segment > 0f ? Vector3.Lerp(points[i - 1], points[i], (distance - along[i - 1]) / segment) : points[i];
	}

	// Turns toward "looktarget" (a Transform or a point), else with "orienttopath" along the
	// stretch of path just ahead; smoothly over "looktime" when it is above 0.
	void Look(float distance, float dt)
	{
		Vector3 direction = Vector3.zero;
		object lookTarget = args["looktarget"];
		if (lookTarget is Transform targetTransform)
		{
			if (targetTransform != null)
				direction = targetTransform.position - transform.position;
		}
		else if (lookTarget is Vector3 point)
			direction = point - transform.position;
		else if (GetBool(args, "orienttopath", false))
		{
			float total = along[points.Count - 1], ahead = total * 0.02f;
			float end = Mathf.Min(distance + ahead, total);
			direction = PointAt(end) - PointAt(Mathf.Max(end - ahead, 0f));
		}
		if (direction.sqrMagnitude < 1e-10f)
			return;
		Quaternion wanted = Quaternion.LookRotation(direction);
		float lookTime = GetFloat(args, "looktime", 0f);
		transform.rotation = lookTime > 0f ? Quaternion.Slerp(transform.rotation, wanted, dt / lookTime) : wanted;
	}

	// Ends this tween without callbacks.
	void Kill()
	{
		done = true;
		live.Remove(this);
		Destroy(this);
	}

	// Sends the callback named under key, if any, to its target (default: the tweened object); with
	// no value given, methods whose parameters are all optional take their defaults.
	void Send(string key, object value)
	{
		string method = args[key] as string;
		if (string.IsNullOrEmpty(method))
			return;
		object given = args[key + "target"];
		GameObject target = given == null ? gameObject : (GameObject)given;
		if (target == null)
			return;
		if (value == null)
			target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		else
			target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}

	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case EaseType.easeInOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
			// linear
			default: return t;
		}
	}

	// An EaseType or its name; linear when missing or unknown.
	static EaseType ReadEase(object value)
	{
		if (value is EaseType type)
			return type;
		EaseType parsed;
		if (value is string name && Enum.TryParse(name, true, out parsed))
			return parsed;
		return EaseType.linear;
	}

	static void SetAlpha(GUITexture screen, float alpha)
	{
		Color c = screen.color;
		screen.color = new Color(c.r, c.g, c.b, alpha);
	}

	static float GetFloat(Hashtable args, string key, float fallback)
	{
		object value = args[key];
		return value == null ? fallback : Convert.ToSingle(value);
	}

	static bool GetBool(Hashtable args, string key, bool fallback)
	{
		object value = args[key];
		return value == null ? fallback : Convert.ToBoolean(value);
	}
}
