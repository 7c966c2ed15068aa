// The start: does what the engine and the level select would for the level given as the first
// argument (1 by default), plays it to the game over screen and tells which dialog is up there.
using System;
using UnityEngine;

int level = args.Length > 0 ? int.Parse (args [0]) : 1;
PlayerPrefs.SetInt ("LevelID", level);
PlayerPrefs.SetInt ("UnlockedLevel", level);
Scenes.Register ();
Console.WriteLine ("Load GameplayScene, level " + level);
Engine.Load (Scenes.Gameplay);
if (!Scenes.PlayLevel ()) {
	Console.WriteLine ("The level did not end");
	return 1;
}
Engine.Frame ();
foreach (string dialog in new[] { "LevelCompleteDialog", "TimesUpDialog", "GameOverDialog", "RateUsDialog" }) {
	if (GameObject.Find (dialog)) {
		Console.WriteLine ("Up: " + dialog);
	}
}
return 0;
