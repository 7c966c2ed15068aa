using UnityEngine;

public class TimerPerLevel : MonoBehaviour {
	public float time; // seconds left to play the level
	// Static, so the next scene can read the time that was left.
	public static float time_remaining;

	// Counts down in scaled time, so a frozen game keeps its time.
	void Update () {
		time -= Time.deltaTime;
		if (time <= 0) {
			time = 0;
			PlayerPrefs.SetString ("GameOver", "Time'sUp");
			Application.LoadLevel ("GameOverScene");
			enabled = false; // loads the game over scene once
		}
	}
}
