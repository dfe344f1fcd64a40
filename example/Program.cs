using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does the host's part for the main-menu scene on the engine stand-in. It builds the scene's
/// camera, steps frames, prints what the GUI drew whenever that changes and every level load or quit, and
/// takes one command a line on standard input: click &lt;button text&gt;, type &lt;text&gt;,
/// press &lt;button name&gt;, wait &lt;seconds&gt;. It ends at the end of input or on Quit.
/// </summary>
public static class Program
{
	static List<string> shown = new List<string>();
	static int loadsShown;

	public static void Main()
	{
		Engine.Reset(1024, 768);
		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		camera.AddComponent<MenuScript>();
		camera.AddComponent<GameStateManager>();
		camera.AddComponent<SaveGameManager>();
		Engine.Step();
		Report();

		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) {
			line = line.Trim();
			if (line.Length == 0) continue;
			Console.WriteLine("> " + line);
			int space = line.IndexOf(' ');
			string command = space < 0 ? line : line.Substring(0, space);
			string argument = space < 0 ? "" : line.Substring(space + 1);
			switch (command) {
				case "click":
					if (!Engine.Click(argument)) Console.WriteLine("nothing drawn reads \"" + argument + "\"");
					break;
				case "type":
					Input.Type(argument.Replace("\\b", "\b"));
					Engine.Step();
					break;
				case "press":
					Engine.Press(argument);
					break;
				case "wait":
					Engine.Run(float.Parse(argument, System.Globalization.CultureInfo.InvariantCulture));
					break;
				default:
					Console.WriteLine("commands: click <button text>, type <text>, press <button name>, wait <seconds>");
					continue;
			}
			Engine.Step();
			Report();
		}
	}

	static void Report()
	{
		for (; loadsShown < Engine.LevelLoads.Count; loadsShown++)
			Console.WriteLine("level loaded: " + Engine.LevelLoads[loadsShown]);
		if (Engine.QuitRequested) Console.WriteLine("quit");
		List<string> drawn = Engine.Drawn.Select(d => "  " + d.Kind + " \"" + d.Text + "\"" + (d.Value != null && d.Kind != "Button" ? " = " + d.Value : "")).ToList();
		if (drawn.SequenceEqual(shown)) return;
		shown = drawn;
		Console.WriteLine("screen:");
		foreach (string d in drawn) Console.WriteLine(d.Replace("\n", " "));
	}
}
