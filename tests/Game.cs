using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What every test starts from: a new engine run and the game's static state as at start-up.</summary>
public abstract class Game
{
	protected Game()
	{
		Engine.Reset(1920, 1080);
		foreach (Type t in new[] { typeof(GameData.GameState), typeof(HangerData.LevelState), typeof(PongGameState) })
			t.TypeInitializer.Invoke(null, null);
	}

	protected static GameObject Make(string name, params Type[] components)
	{
		var go = new GameObject(name);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	protected static bool Drawn(string text) { return Engine.Drawn.Any(d => d.Text == text); }

	protected static void Click(string text) { Assert.True(Engine.Click(text), "no control drawn with text " + text); }
}
