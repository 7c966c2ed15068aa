using System;
using UnityEngine;
using UnityEngine.UI;

// The engine's part of the start: builds each scene's objects in code, as the engine would load
// the scene, and drives the bus as a player would. The tests use these same builders.
public static class Scenes {
	public const int MainMenu = 0, Gameplay = 1, GameOverScene = 2;
	// The stops of each level in order. The nth pick stop has pick group n, the nth drop stop drop
	// group n.
	static readonly string[][] levelStops = {
		new[] { "Pick", "Drop" },
		new[] { "Pick", "Pick", "Drop", "Drop" },
		new[] { "Pick", "Drop", "Pick", "Drop", "Pick", "Drop" },
	};

	// The build order: GameOverScene stands right after the gameplay scene.
	public static void Register () {
		Engine.buildOrder.Clear ();
		Engine.buildOrder.Add (("MainMenuScene", () => { }));
		Engine.buildOrder.Add (("GameplayScene", BuildGameplay));
		Engine.buildOrder.Add (("GameOverScene", BuildGameOver));
	}

	static GameObject Make (string name, Transform parent = null, bool active = true, string tag = "Untagged") {
		GameObject g = new GameObject (name) { tag = tag };
		g.transform.SetParent (parent);
		g.SetActive (active);
		return g;
	}
	static AudioClip Clip (string name) {
		return new AudioClip { name = name };
	}
	static void CameraAndAds () {
		GameObject cam = Make ("MainCamera", null, true, "MainCamera");
		cam.AddComponent<Camera> ();
		cam.AddComponent<AudioSource> ();
		Make ("Ads", null, true, "ads_obj").AddComponent<AdsManager> ();
	}

	static void BuildGameplay () {
		// GameplayController2 comes first, so that it starts before GamePlayController.
		GameplayController2 play = Make ("GameplayController2").AddComponent<GameplayController2> ();
		GamePlayController buttons = Make ("GamePlayController").AddComponent<GamePlayController> ();
		buttons.gameObjectiveDialog = Make ("ObjectiveDialog", null, false);
		buttons.playContinueBtn = Make ("Continue", buttons.gameObjectiveDialog.transform);
		buttons.okBtn = Make ("OK", buttons.gameObjectiveDialog.transform);
		buttons.pauseGameDialogueBg = Make ("PauseDialog");
		buttons.clickSound = Clip ("click");
		CameraAndAds ();
		play.picDropCamera = Make ("PickDropCamera", null, false);
		play.timeSlider = Make ("TimeSlider").AddComponent<Slider> ();
		play.timeSlider.value = 100;
		GameObject bus = Make ("Bus", null, true, "Player");
		bus.AddComponent<Rigidbody> ();
		Make ("FrontCollider", bus.transform).AddComponent<Collider> ();
		Make ("RearCollider", bus.transform).AddComponent<Collider> ();
		play.drop_passanger_instentiate = new Transform[2];
		for (int i = 0; i < 2; i++) {
			play.drop_passanger_instentiate [i] = Make ("Door" + (i + 1), bus.transform).transform;
			play.drop_passanger_instentiate [i].localPosition = new Vector3 (1, 0, i);
		}
		play.levels = Make ("Levels");
		for (int l = 0; l < levelStops.Length; l++) {
			BuildLevel (play.levels.transform, l + 1, levelStops [l], bus.transform);
		}
		play.time_counter = Make ("Timer").AddComponent<TimerPerLevel> ();
		play.time_counter.time = 120;
		Make ("Arrow").AddComponent<Arrow> ();
		Make ("Wheel").AddComponent<CarMove> ();
		GameObject trafficLight = Make ("TrafficLight");
		trafficLight.AddComponent<Renderer> ();
		trafficLight.AddComponent<ColorHandling> ();
	}

	// A level: child 0 the road, child 1 its objectives, then stops P1.. on the sidewalk 3 m off
	// the road and the passangers of each stop.
	static void BuildLevel (Transform levels, int number, string[] stops, Transform bus) {
		Transform level = Make ("Level" + number, levels, false).transform;
		Make ("Road", level);
		Objectives2 o = Make ("Objectives", level, true, "objective").AddComponent<Objectives2> ();
		o.objectiveSeq = stops;
		o.parking_array = new GameObject[stops.Length];
		GameObject[][] groups = new GameObject[6][]; // pick groups 1 to 3, then drop groups 1 to 3
		Array.Fill (groups, new GameObject[0]);
		int picks = 0, drops = 0;
		for (int s = 0; s < stops.Length; s++) {
			GameObject stop = Make ("P" + (s + 1), level, true, "parking");
			stop.transform.position = new Vector3 (3, 0, 50 * (s + 1));
			stop.AddComponent<LevelStatus> ().pickPoint = stops [s] == "Pick";
			o.parking_array [s] = stop;
			int g = stops [s] == "Pick" ? picks++ : 3 + drops++;
			groups [g] = new GameObject[2];
			for (int i = 0; i < 2; i++) {
				GameObject p = Make (stops [s] + "Passanger" + (s + 1) + "_" + (i + 1), level);
				p.transform.position = stop.transform.position + new Vector3 (i, 0, 0);
				// Pick passangers walk to the bus, drop passangers from the door to the stop.
				p.AddComponent<PathFinding> ().target = stops [s] == "Pick" ? bus : stop.transform;
				p.AddComponent<Animation> ();
				p.AddComponent<Rigidbody> ();
				groups [g] [i] = p;
			}
		}
		o.pickPoint1Pass_array = groups [0];
		o.pickPoint2Pass_array = groups [1];
		o.pickPoint3Pass_array = groups [2];
		o.dropPoint1Pass_array = groups [3];
		o.dropPoint2Pass_array = groups [4];
		o.dropPoint3Pass_array = groups [5];
		o.parkingPointArray = o.arrowDirection = o.parking_array;
	}

	static void BuildGameOver () {
		GameOver over = Make ("GameOver").AddComponent<GameOver> ();
		CameraAndAds ();
		Make ("Tag").AddComponent<Image> ();
		Make ("Restart_1");
		over.NextButton = Make ("Next");
		over.restart2 = Make ("restart2", null, false);
		over.rateUsDialog = Make ("RateUsDialog", null, false);
		over.timesUpDialog = Make ("TimesUpDialog", null, false);
		over.levelCompleteDialog = Make ("LevelCompleteDialog", null, false);
		over.gameoverDialog = Make ("GameOverDialog", null, false);
		over.loadingImage = Make ("Loading");
		over.clickSound = Clip ("click");
		over.levelCompleteSound = Clip ("levelComplete");
		over.timesUpSound = Clip ("timesUp");
		over.levelFailSound = Clip ("levelFail");
	}

	// The engine's part as the bus parks at a stop: the stop's trigger gets OnTriggerEnter for the
	// front collider, then for the rear one.
	public static void DriveInto (GameObject stop) {
		GameObject.FindGameObjectWithTag ("Player").transform.position = stop.transform.position - new Vector3 (3, 0, 0);
		Trigger (stop, "OnTriggerEnter");
	}
	public static void DriveOff (GameObject stop) {
		Trigger (stop, "OnTriggerExit");
	}
	static void Trigger (GameObject stop, string message) {
		foreach (string collider in new[] { "FrontCollider", "RearCollider" }) {
			stop.SendMessage (message, GameObject.Find (collider).GetComponent<Collider> ());
		}
	}

	// Starts the scene that is up and presses Continue on the objective dialog.
	public static void PressContinue () {
		Engine.Frame ();
		Console.WriteLine ("Press Continue");
		GameObject.Find ("GamePlayController").GetComponent<GamePlayController> ().playBtnContinueOnCliCk ();
	}

	// Parks at the stop and waits through loading, then boarding or leaving, until the stop is
	// switched off or the level is over; then drives off towards the next.
	public static void ParkAt (GameObject stop) {
		Console.WriteLine ("Drive into " + stop.name);
		DriveInto (stop);
		Engine.Run (10, () => !stop.activeSelf || Engine.loadedLevel != Gameplay);
		if (Engine.loadedLevel == Gameplay) {
			Console.WriteLine ("Drive off " + stop.name);
			DriveOff (stop);
			Engine.Run (2);
		}
	}

	// Plays the level that is up as a player would: Continue, then each stop in turn until the game
	// over scene is up. Tells whether it got there.
	public static bool PlayLevel () {
		PressContinue ();
		GameObject stop;
		while ((stop = GameObject.FindGameObjectWithTag ("parking")) && Engine.loadedLevel == Gameplay) {
			ParkAt (stop);
		}
		return Engine.Run (10, () => Engine.loadedLevel == GameOverScene);
	}
}
