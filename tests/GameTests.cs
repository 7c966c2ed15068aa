using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scenes of the start, on the engine stand-in. One class, so the tests run one at a time.
public class GameTests {
	readonly StringWriter output = new StringWriter ();

	public GameTests () {
		Console.SetOut (output);
		// Prefs outlive a test in the static dictionary; without this, LevelID, UnlockedLevel or
		// RateUs left by one test would change the next.
		PlayerPrefs.DeleteAll ();
		// A test that pauses or shows help can leave the scale at 0, which would freeze every
		// later timer and skip FixedUpdate.
		Time.timeScale = 1;
		Scenes.Register ();
	}

	static T Get<T> (string name) {
		// Find skips inactive objects, so this throws a NullReferenceException for an object that
		// is hidden or one of its parents is.
		return GameObject.Find (name).GetComponent<T> ();
	}
	/// <summary>
	/// LevelID must be set before Load. PressContinue runs one frame first, so every Start has run
	/// before Continue is pressed.
	/// </summary>
	static void StartLevel (int level) {
		PlayerPrefs.SetInt ("LevelID", level);
		Engine.Load (Scenes.Gameplay);
		Scenes.PressContinue ();
	}
	/// <summary>
	/// The one frame runs GameOver's Start, which is where the dialogs get chosen.
	/// </summary>
	static void ShowGameOver (string outcome) {
		PlayerPrefs.SetString ("GameOver", outcome);
		Engine.Load (Scenes.GameOverScene);
		Engine.Frame ();
	}
	/// <summary>
	/// Read through the controller's field, because a hidden slider can't be found by name.
	/// </summary>
	static Slider TimeSlider () {
		return Get<GameplayController2> ("GameplayController2").timeSlider;
	}
	/// <summary>
	/// Trim also drops the '\r' of a Windows line end, so a line counts the same on any platform.
	/// </summary>
	int Count (string line) {
		return output.ToString ().Split ('\n').Count (l => l.Trim () == line);
	}

	[Fact]
	public void StartingALevelShowsItsFirstStopWithTimeFrozenUntilContinue () {
		PlayerPrefs.SetInt ("LevelID", 2);
		Engine.Load (Scenes.Gameplay);
		Engine.Run (1);
		Assert.Null (GameObject.Find ("Level1"));
		Assert.Equal ("Level2", GameObject.Find ("P1").transform.parent.gameObject.name);
		Assert.Null (GameObject.Find ("P2"));
		Assert.False (Get<PathFinding> ("PickPassanger1_1").enabled);
		Assert.Null (GameObject.Find ("PickPassanger2_1"));
		Assert.NotNull (GameObject.Find ("ObjectiveDialog"));
		float time = Get<TimerPerLevel> ("Timer").time;
		Engine.Run (1);
		// The timer counts in scaled time, so a time unchanged after ten frames means the scale
		// stayed 0 until Continue.
		Assert.Equal (time, Get<TimerPerLevel> ("Timer").time);
		Get<GamePlayController> ("GamePlayController").playBtnContinueOnCliCk ();
		Engine.Run (1);
		Assert.Null (GameObject.Find ("ObjectiveDialog"));
		// Ten frames of 0.1 s take 1.0 s off. The 0.9 margin allows for float rounding.
		Assert.True (Get<TimerPerLevel> ("Timer").time < time - 0.9f);
	}

	[Fact]
	public void PickingLoadsTheSliderThenBoardsAndShowsTheNextStopAndGroup () {
		StartLevel (2);
		Slider slider = TimeSlider ();
		List<float> values = new List<float> ();
		Scenes.DriveInto (GameObject.Find ("P1"));
		// The check runs before each frame, so values holds the slider as seen between frames, and
		// Distinct keeps them in order of first appearance.
		Assert.True (Engine.Run (5, () => {
			values.Add (slider.value);
			return GameObject.Find ("PickDropCamera");
		}));
		Assert.Equal (new float[] { 100, 40, 20, 0 }, values.Distinct ());
		Assert.False (Get<Camera> ("MainCamera").enabled);
		// The bus stands 3 m short of P1, at (0,0,50). The passangers start 3 and 4 m from it, and
		// at 1.5 m/s they need 2 s and about 2.7 s of walking.
		Engine.Run (3.5f);
		Assert.Null (GameObject.Find ("PickPassanger1_1"));
		Assert.Null (GameObject.Find ("PickPassanger1_2"));
		Assert.Null (GameObject.Find ("P2"));
		Engine.Run (0.5f);
		Assert.Null (GameObject.Find ("P1"));
		Assert.NotNull (GameObject.Find ("P2"));
		Assert.NotNull (GameObject.Find ("PickPassanger2_1"));
		Assert.True (Get<Camera> ("MainCamera").enabled);
	}

	[Fact]
	public void LeavingAStopBeforeTheSliderEmptiesCancelsLoadingAndRefillsIt () {
		StartLevel (1);
		GameObject stop = GameObject.Find ("P1");
		Scenes.DriveInto (stop);
		Engine.Run (1.5f);
		Scenes.DriveOff (stop);
		Engine.Run (3);
		Assert.Equal (100, TimeSlider ().value);
		Assert.False (TimeSlider ().gameObject.activeSelf);
		Assert.Null (GameObject.Find ("PickDropCamera"));
		Assert.NotNull (GameObject.Find ("PickPassanger1_1"));
	}

	[Fact]
	public void DroppingShowsTheDropGroupAtTheDoorsWalkingOffThenHidesIt () {
		StartLevel (3);
		Scenes.ParkAt (GameObject.Find ("P1"));
		Scenes.DriveInto (GameObject.Find ("P2"));
		Assert.True (Engine.Run (5, () => GameObject.Find ("PickDropCamera")));
		GameObject passanger = GameObject.Find ("DropPassanger2_2");
		// In level 3, P2 is at (3,0,100), so the bus is at (0,0,100) and Door2 at (1,0,101). That
		// is where the group must appear.
		Assert.Equal (GameObject.Find ("Door2").transform.position, passanger.transform.position);
		Engine.Run (1);
		// The stop lies at x 3, so walking towards it raises x.
		Assert.True (passanger.transform.position.x > GameObject.Find ("Door2").transform.position.x);
		Engine.Run (2.5f);
		// PathFinding hides only passangers whose target is tagged Player. A stop is tagged
		// parking, so this hiding between 3.5 and 4 s comes from the gameplay code.
		Assert.True (passanger.activeSelf);
		Engine.Run (0.5f);
		Assert.False (passanger.activeSelf);
	}

	[Fact]
	public void TheLastObjectiveCompletesTheLevel () {
		PlayerPrefs.SetInt ("LevelID", 1);
		Engine.Load (Scenes.Gameplay);
		Assert.True (Scenes.PlayLevel ());
		Assert.Equal ("LevelComplete", PlayerPrefs.GetString ("GameOver"));
		// The level starts with 120 s, so a full play through must leave at most 120 and, here, at
		// least 100.
		Assert.InRange (TimerPerLevel.time_remaining, 100, 120);
	}

	[Fact]
	public void ALevelLeftAloneEndsWhenItsTimeIsUp () {
		StartLevel (1);
		// 120 s of level time is 1200 frames. After 115 s about 5 s are left, so the switch must
		// come within the next ten seconds. The load takes effect at the end of the frame in which
		// time reaches 0.
		Assert.False (Engine.Run (115, () => Engine.loadedLevel == Scenes.GameOverScene));
		Assert.True (Engine.Run (10, () => Engine.loadedLevel == Scenes.GameOverScene));
		Assert.Equal ("Time'sUp", PlayerPrefs.GetString ("GameOver"));
	}

	[Fact]
	public void GameplayButtonsPauseHelpRestartAndLeave () {
		StartLevel (1);
		GamePlayController buttons = Get<GamePlayController> ("GamePlayController");
		buttons.puaseBtnOnClick ();
		Assert.NotNull (GameObject.Find ("PauseDialog"));
		Assert.Equal (0, Time.timeScale);
		buttons.resumeBtnOnClick ();
		Assert.Null (GameObject.Find ("PauseDialog"));
		Assert.Equal (1, Time.timeScale);
		buttons.helpBtnOnClick ();
		Assert.NotNull (GameObject.Find ("OK"));
		Assert.Null (GameObject.Find ("Continue"));
		Assert.Equal (0, Time.timeScale);
		buttons.OkBtnOnClickToHideHelpDialgue ();
		Assert.Null (GameObject.Find ("ObjectiveDialog"));
		Assert.Equal (1, Time.timeScale);
		buttons.restartBtnOnClick ();
		// Two frames: the restart is asked for in the first and loads at its end. NotSame proves
		// the scene was rebuilt.
		Engine.Run (0.2f);
		Assert.Equal (Scenes.Gameplay, Engine.loadedLevel);
		Assert.NotSame (buttons, Get<GamePlayController> ("GamePlayController"));
		Get<GamePlayController> ("GamePlayController").mainMenuBtnOnClick ();
		Engine.Frame ();
		Assert.Equal (Scenes.MainMenu, Engine.loadedLevel);
		// Output was captured from the constructor, so these counts cover every button pressed in
		// this test.
		Assert.Equal (4, Count ("Ad: ShowAdmobInterstitial"));
		Assert.Equal (7, Count ("PlayOneShot click"));
	}

	[Theory]
	[InlineData ("Time'sUp", "TimesUpDialog")]
	[InlineData ("GameFail", "GameOverDialog")]
	public void GameOverShowsTheDialogOfTheOutcome (string outcome, string dialog) {
		ShowGameOver (outcome);
		Assert.NotNull (GameObject.Find (dialog));
		Assert.Null (GameObject.Find ("LevelCompleteDialog"));
		Assert.Equal (1, Count ("Ad: start_ad"));
	}

	[Theory]
	[InlineData ("Crashed")]
	[InlineData ("Violation1")]
	[InlineData ("Violation2")]
	public void GameOverSwapsTheTagForACrashOrViolation (string outcome) {
		ShowGameOver (outcome);
		Assert.Equal (outcome, Get<Image> ("Tag").sprite.name);
		Assert.Null (GameObject.Find ("Restart_1"));
		Assert.Null (GameObject.Find ("Next"));
		Assert.NotNull (GameObject.Find ("restart2"));
	}

	[Theory]
	[InlineData (3, 3, 4)]
	[InlineData (2, 3, 3)]
	public void WinningUnlocksTheNextLevelOnlyWhenTheHighestUnlockedIsWon (int level, int unlocked, int unlockedAfter) {
		PlayerPrefs.SetInt ("LevelID", level);
		PlayerPrefs.SetInt ("UnlockedLevel", unlocked);
		ShowGameOver ("LevelComplete");
		Assert.NotNull (GameObject.Find ("LevelCompleteDialog"));
		Assert.Equal (unlockedAfter, PlayerPrefs.GetInt ("UnlockedLevel"));
	}

	[Fact]
	public void ThereIsNoNextAfterLevel15 () {
		PlayerPrefs.SetInt ("LevelID", 14);
		ShowGameOver ("LevelComplete");
		Assert.NotNull (GameObject.Find ("Next"));
		PlayerPrefs.SetInt ("LevelID", 15);
		ShowGameOver ("LevelComplete");
		Assert.Null (GameObject.Find ("Next"));
	}

	[Fact]
	public void TheRateUsPromptShowsOnEachWinOnlyWhileRateUsIs0 () {
		// RateUs was cleared in the constructor and reads as 0, so the prompt shows on every win
		// until it is set.
		ShowGameOver ("LevelComplete");
		Assert.NotNull (GameObject.Find ("RateUsDialog"));
		ShowGameOver ("LevelComplete");
		Assert.NotNull (GameObject.Find ("RateUsDialog"));
		PlayerPrefs.SetInt ("RateUs", 1);
		ShowGameOver ("LevelComplete");
		Assert.Null (GameObject.Find ("RateUsDialog"));
	}

	[Fact]
	public void GameOverButtonsLoadTheMenuTheLevelAgainOrTheNextLevel () {
		PlayerPrefs.SetInt ("LevelID", 1);
		ShowGameOver ("LevelComplete");
		Get<GameOver> ("GameOver").OnMainMenueBtnClick ();
		Engine.Frame ();
		Assert.Equal (Scenes.MainMenu, Engine.loadedLevel);
		ShowGameOver ("LevelComplete");
		Get<GameOver> ("GameOver").OnRestartBtnClick ();
		Engine.Frame ();
		Assert.Equal (Scenes.Gameplay, Engine.loadedLevel);
		ShowGameOver ("LevelComplete");
		Get<GameOver> ("GameOver").OnNextBtnClick ();
		Assert.NotNull (GameObject.Find ("Loading"));
		Engine.Run (0.2f);
		Assert.Equal (2, PlayerPrefs.GetInt ("LevelID"));
		Assert.NotNull (GameObject.Find ("Level2"));
		Assert.Equal (3, Count ("Ad: ShowAdmobInterstitial"));
	}

	[Fact]
	public void RateUsPromptButtonsCloseItAndReviewOpensTheStorePage () {
		ShowGameOver ("LevelComplete");
		Get<GameOver> ("GameOver").OnFeedback ();
		Assert.Null (GameObject.Find ("RateUsDialog"));
		ShowGameOver ("LevelComplete");
		Get<GameOver> ("GameOver").OnCross ();
		Assert.Null (GameObject.Find ("RateUsDialog"));
		Assert.Equal (0, PlayerPrefs.GetInt ("RateUs"));
		ShowGameOver ("LevelComplete");
		Get<GameOver> ("GameOver").OnReview ();
		Assert.Null (GameObject.Find ("RateUsDialog"));
		Assert.Equal (1, PlayerPrefs.GetInt ("RateUs"));
		Assert.Contains ("OpenURL ", output.ToString ());
	}

	[Fact]
	public void StoreLinksOpenTheGamePageAndMoreApps () {
		AGameUtils.rateUsLink ();
		AGameUtils.moreAppsLink ();
		Assert.Contains ("?id=" + AGameUtils.PACKAGE_NAME + "&", output.ToString ());
		Assert.Equal (1, Count ("OpenURL " + AGameUtils.MORE_APPS_URL));
	}

	[Fact]
	public void TheArrowPointsAtTheActiveStop () {
		StartLevel (1);
		Transform arrow = GameObject.Find ("Arrow").transform;
		// The arrow stands at the origin and P1 at (3,0,50), giving a yaw of atan2 (3, 50), about
		// 3.43°. After P1 the next stop is P2 at (3,0,100), giving about 1.72°.
		Assert.Equal (MathF.Atan2 (3, 50) * 180 / MathF.PI, arrow.eulerAngles.y, 3);
		Scenes.ParkAt (GameObject.Find ("P1"));
		Assert.Equal (MathF.Atan2 (3, 100) * 180 / MathF.PI, arrow.eulerAngles.y, 3);
	}

	[Fact]
	public void TheWheelSpins350DegreesASecond () {
		StartLevel (1);
		Transform wheel = GameObject.Find ("Wheel").transform;
		float x = wheel.eulerAngles.x;
		Engine.Run (1);
		// Ten frames of 0.1 s: 350° a second is 35° a frame.
		Assert.Equal (350, wheel.eulerAngles.x - x, 2);
	}

	[Fact]
	public void TheTrafficLightCyclesRedGreenYellowEachSecond () {
		StartLevel (1);
		Material light = Get<Renderer> ("TrafficLight").material;
		// The half second puts each check in the middle of a colour's second, away from the
		// switch. Color is a record struct, so Equal compares its channels.
		Engine.Run (0.5f);
		foreach (Color color in new[] { Color.red, Color.green, Color.yellow, Color.red }) {
			Engine.Run (1);
			Assert.Equal (color, light.color);
		}
	}
}
