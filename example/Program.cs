// The start: loads the game_controller prefab as the first scene would hold it, then reads lines
// of `<frames> [Axis=value ...] [Button ...]`, holds that input for that many frames of 1/60 s and
// prints what the HUD shows. Usage: dotnet run --project example [seed]
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// A seed argument makes the Random sequence repeat between runs; a seed that is not a number makes
// int.Parse throw before the game starts.
if (args.Length > 0) UnityEngine.Random.InitState(int.Parse(args[0]));
UnityEngine.Object.Instantiate(Resources.Load("game_controller"));
var axes = new List<string>();
var buttons = new List<string>();
string line;
while (!Application.hasQuit && (line = Console.ReadLine()) != null) {
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	// A blank line, or one whose first word is not a whole number, only prints the usage and
	// leaves the held input as it was.
	if (words.Length == 0 || !int.TryParse(words[0], out int frames)) {
		Console.WriteLine("input: <frames> [Axis=value ...] [Button ...], e.g. 120 Thrust=1 or 1 FirePrimary");
		continue;
	}
	// Each line's input replaces the last: the previous axes go back to 0 and its buttons are
	// released before the new words apply.
	axes.ForEach(a => Input.SetAxis(a, 0));
	buttons.ForEach(b => Input.SetButton(b, false));
	axes.Clear();
	buttons.Clear();
	foreach (string word in words.Skip(1)) {
		string[] pair = word.Split('=');
		if (pair.Length == 2) { Input.SetAxis(pair[0], float.Parse(pair[1])); axes.Add(pair[0]); }
		else { Input.SetButton(word, true); buttons.Add(word); }
	}
	// At 1/60 s a frame, 120 frames are two seconds of game time; the loop stops early once the
	// game calls Application.Quit.
	for (int i = 0; i < frames && !Application.hasQuit; i++) Engine.Step(1f / 60);
	Show();
}
Console.WriteLine(Application.hasQuit ? "The game quit." : "End of input.");

// Gives a whole compass angle from 0 to 359 around the y axis: forward (1,0,0) gives 90, and
// (-1,0,0) gives -90, which the +360 and modulo turn into 270.
static float Heading(Transform t) => (Mathf.Floor((float)(Math.Atan2(t.forward.x, t.forward.z) * 180 / Math.PI)) + 360) % 360;

static void Show() {
	game_controller game = game_controller.instance;
	GameObject player = game.PlayerObject;
	Console.WriteLine($"[{Time.time:F2} s] level {game.levelIndex + 1}  position {player.transform.position}  heading {Heading(player.transform)}");
	foreach (Slider bar in player.GetComponentsInChildren<Slider>())
		Console.WriteLine($"  {bar.name}: {bar.value:F0} / {bar.maxValue:F0}");
	foreach (Text text in player.GetComponentsInChildren<Text>().Where(t => t.text != ""))
		Console.WriteLine($"  {text.name}: {text.text}");
	UI_controller hud = player.GetComponentInChildren<UI_controller>();
	if (hud != null)
		foreach (Transform pointer in hud.pointers.Where(p => p.gameObject.activeInHierarchy))
			Console.WriteLine($"  pointer {pointer.name}: heading {Heading(pointer)}");
}
