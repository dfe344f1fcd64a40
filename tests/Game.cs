using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What every test starts from: a new engine run and the game's static state as at start-up.</summary>
public abstract class Game
{
	// The game's static state as first read, before any test changed it.
	static readonly Dictionary<FieldInfo, object> startUp = new[] { typeof(GameData.GameState), typeof(HangerData.LevelState), typeof(PongGameState) }
		.SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
		.Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));

	protected Game()
	{
		Engine.Reset(1920, 1080);
		foreach (var field in startUp) field.Key.SetValue(null, field.Value);
	}

	protected static GameObject Make(string name, params Type[] components)
	{
		var go = new GameObject(name);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	protected static bool Drawn(string text) { return Engine.Drawn.Any(d => d.Text == text); }

	/// <summary>No script threw in any frame so far.</summary>
	protected static void NoExceptions() { Assert.DoesNotContain(Engine.Log, line => line.StartsWith("Exception")); }

	protected static void Click(string text) { Assert.True(Engine.Click(text), "no control drawn with text " + text); }
}
