// Small working replacement for iTween (not its code), written from the game's calls: the iTweenPath component and its path look-ups.
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A named list of points placed in a scene; tweens read a copy of them by name.
/// </summary>
public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	/// <summary>
	/// A copy of the nodes of the live path with this name (case ignored); null and an error when
	/// there is none.
	/// </summary>
	public static Vector3[] GetPath(string requestedName)
	{
		foreach (UnityEngine.Object found in UnityEngine.Object.FindObjectsOfType(typeof(iTweenPath)))
		{
			iTweenPath path = (iTweenPath)found;
			if (string.Equals(path.pathName, requestedName, StringComparison.OrdinalIgnoreCase))
				return path.nodes.ToArray();
		}
		Debug.LogError("iTweenPath: no path named \"" + requestedName + "\"");
		return null;
	}

	/// <summary>
	/// The same copy in reverse order.
	/// </summary>
	public static Vector3[] GetPathReversed(string requestedName)
	{
		Vector3[] points = GetPath(requestedName);
		if (points != null)
			Array.Reverse(points);
		return points;
	}
}
