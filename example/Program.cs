// The example host, in the Unity player's place: it starts at MainMenu, runs frames of 0.02 s on typed
// commands and prints what the screen shows after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		// The seed comes from the first argument, else the tick count, so passing a number repeats
		// a session. int.Parse throws on a non-number.
		Levels.Start("MainMenu", args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount);
		// One frame runs first, so that the menu's OnGUI has filled GUI.shown before the first
		// print.
		Levels.Run(0.02);
		Print();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			// "hold W+D 1.5" splits into "hold" and "W+D 1.5", and last into "W+D" and "1.5".
			// click uses the whole rest, so a caption may hold spaces.
			var words = line.Trim().Split(' ', 2);
			var last = words.Length > 1 ? words[1].Split(' ') : new string[0];
			if (words[0] == "click" && last.Length > 0)
				Levels.Run(0.02, "", words[1]);
			else if (words[0] == "hold" && last.Length == 2)
				Levels.Run(double.Parse(last[1], CultureInfo.InvariantCulture), last[0]);
			else if (words[0] == "wait" && last.Length == 1)
				Levels.Run(double.Parse(last[0], CultureInfo.InvariantCulture));
			else
			{
				Console.WriteLine("commands: click CAPTION | hold KEY[+KEY...] SECONDS | wait SECONDS (keys: W A S D Space Escape)");
				// Skips Print, since no frame ran.
				continue;
			}
			Print();
		}
	}

	static IEnumerable<GameObject> Tagged(string tag) => Engine.scene.Where(g => g.CompareTag(tag));

	static string Where(string tag) => string.Join(" ", Tagged(tag).Select(g => g.transform.position));

	static void Print()
	{
		Console.WriteLine($"[{Application.loadedLevelName}] {string.Join(" | ", GUI.shown)}");
		var player = GameObject.FindGameObjectWithTag("Player");
		// Outside mainGame, or with no live player, only the level and GUI line is printed.
		if (Application.loadedLevelName != "mainGame" || !player) return;
		var stats = player.GetComponent<playerStats>();
		var display = GameObject.FindGameObjectWithTag("MainCamera").GetComponentInChildren<SpriteRenderer>().sprite;
		Console.WriteLine($"  player {player.transform.position} bullets {stats.bulletsLeft} hidden {stats.isHidden} display {display?.name}");
		Console.WriteLine($"  exit {Where("Finish")}\n  keys {Where("key")}\n  hiding spots {Where("hidingSpot")}");
		Console.WriteLine("  gates " + string.Join(" ", Tagged("gate")
			.Select(g => g.transform.position + (g.GetComponent<BoxCollider>().enabled ? " shut" : " open"))));
		Console.WriteLine("  guards " + string.Join(" ", Tagged("mob")
			.Select(g => $"{g.transform.position} {g.GetComponent<mobsterControl>().currentState}")));
		// The implicit bool drops objects without a musicControl, whose GetComponent gives null.
		var song = Engine.scene.Select(g => g.GetComponent<musicControl>()).FirstOrDefault(m => m);
		Console.WriteLine($"  song {(song && song.audio.isPlaying ? song.audio.clip.name : "none")}");
	}
}
