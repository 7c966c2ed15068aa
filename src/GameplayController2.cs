using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameplayController2 : MonoBehaviour {
	/// <summary>
	/// Static, so it keeps its value across scene loads. Start and FixedUpdate reset it.
	/// </summary>
	public static bool isSliderLoading=false;
	public Slider timeSlider;
	private int levelno;
	private LevelStatus levelStausObject;
	public Transform[] drop_passanger_instentiate;
	public GameObject picDropCamera;//pic and drop camera
	public GameObject[] parking_spots; // array of parking spots for next parking on specific position
	private int current_spot_number;
	public GameObject[] pickPoint1Pass_spot; //assigned objects for pick point passangers
	public GameObject[] pickPoint2Pass_spot; //assigned objects for pick point passangers
	public GameObject[] pickPoint3Pass_spot; //assigned objects for pick point passangers
	public GameObject[] dropPoint1Pass_spot; //assigned objects for drop point passangers
	public GameObject[] dropPoint2Pass_spot; //assigned objects for drop point passangers
	public GameObject[] dropPoint3Pass_spot; //assigned objects for drop point passangers
	private int pass_spot_number;
	public GameObject Text_for_nextParking; // show text for next parking on this ui text
	public GameObject levels;// all levels object
	public float[] startTime; //slide starting time
	private float timeRemaining; //time to load 
	private float percent; // for our slider value the we asses how much time it will take
	// To check whether pick/drop objective is done or not.
	private Objectives2 myObjectives;
	//Passangers Counter
	private static int pickPassanger_counter;
	private static int dropPassanger_counter;
	public TimerPerLevel time_counter; //for timer to calculate time to remaining.
	private GameObject vehicle_selected; // to get selected vehicle in store (model 1, 2,3,4 etc)
	public static int crashes;
	// Use this for initialization
	void Start () {
		pickPassanger_counter = 0; // intially it will be 0 to count how many picks we have done in that level
		dropPassanger_counter = 0;
		levelno = PlayerPrefs.GetInt ("LevelID"); // get the saved level which we have to play
		// LevelID is 1-based, and child levelno-1 of levels is that level. LevelID 1 enables the
		// first child.
		levels.transform.GetChild (levelno - 1).gameObject.SetActive(true); // the saved level will be active
		// The second child of each level must carry Objectives2.
		myObjectives = levels.transform.GetChild (levelno - 1).GetChild(1).gameObject.GetComponent<Objectives2> (); // goto the specific level to get the objective values
		Debug.Log (levels.transform.GetChild (levelno - 1).GetChild(1).gameObject.name);
		if (!LevelStatus.isFrontColliderTriggered && !LevelStatus.isRearColliderTriggered) {
			timeSlider.gameObject.SetActive (false);//for timer
			Time.timeScale = 1.0f;//speed of time 1f means normal , value greater than 1 will be faster and less than 1 will be slower
		}
		if (PlayerPrefs.GetInt ("LevelID") == levelno) {
			LevelStatus.isPickPoint = false;//true = when player reached on pickup point , false not reached on pickup point
			LevelStatus.isDropPoint = false;//true = when player reached on drop point , false not reached on drop point
			isSliderLoading = false; //true = when slider is loading and player is inside pickup point or dropoff point, false when he is not loading
		}

		crashes = 0;

		// Relies on the only active "objective" object being the one in the enabled level.
		Objectives2 o = GameObject.FindGameObjectWithTag ("objective").GetComponent<Objectives2> ();
		// Slot 0 is left empty, so spot numbers start at 1. For 4 parking points the array has 5
		// slots, 1 to 4 used.
		parking_spots = new GameObject[o.parking_array.Length + 1];
		for (int i = 1; i < parking_spots.Length; i++) {
			parking_spots [i] = o.parking_array [i - 1];
			parking_spots [i].SetActive (false);
		}
		current_spot_number = 1;
		// Only the current spot is shown. A level with no parking points makes this index out of
		// range.
		parking_spots [current_spot_number].SetActive (true);

		pickPoint1Pass_spot = new GameObject[o.pickPoint1Pass_array.Length];
		pickPoint2Pass_spot = new GameObject[o.pickPoint2Pass_array.Length];
		pickPoint3Pass_spot = new GameObject[o.pickPoint3Pass_array.Length];
		dropPoint1Pass_spot = new GameObject[o.dropPoint1Pass_array.Length];
		dropPoint2Pass_spot = new GameObject[o.dropPoint2Pass_array.Length];
		dropPoint3Pass_spot = new GameObject[o.dropPoint3Pass_array.Length];
		for (int i = 0; i < pickPoint1Pass_spot.Length; i++) {
			pickPoint1Pass_spot [i] = o.pickPoint1Pass_array [i];
			// Group 1 waits visible and idle at its stop, kinematic so physics cannot move it
			// before boarding.
			pickPoint1Pass_spot [i].SetActive (true);
			pickPoint1Pass_spot [i].GetComponent<PathFinding> ().enabled = false;
			pickPoint1Pass_spot [i].GetComponent<Animation> ().CrossFade ("Idle_Combat_Base");
			pickPoint1Pass_spot [i].GetComponent<Rigidbody> ().isKinematic = true;
		}
		for (int i = 0; i < pickPoint2Pass_spot.Length; i++) {
			pickPoint2Pass_spot [i] = o.pickPoint2Pass_array [i];
			// Later groups stay hidden until Switch_On_Next_Parking reveals them after the
			// previous pick.
			pickPoint2Pass_spot [i].SetActive (false);
		}
		for (int i = 0; i < pickPoint3Pass_spot.Length; i++) {
			pickPoint3Pass_spot [i] = o.pickPoint3Pass_array [i];
			pickPoint3Pass_spot [i].SetActive (false);
		}
		for (int i = 0; i < dropPoint1Pass_spot.Length; i++) {
			dropPoint1Pass_spot [i] = o.dropPoint1Pass_array [i];
			dropPoint1Pass_spot [i].SetActive (false);
		}
		for (int i = 0; i < dropPoint2Pass_spot.Length; i++) {
			dropPoint2Pass_spot [i] = o.dropPoint2Pass_array [i];
			dropPoint2Pass_spot [i].SetActive (false);
		}
		for (int i = 0; i < dropPoint3Pass_spot.Length; i++) {
			dropPoint3Pass_spot [i] = o.dropPoint3Pass_array [i];
			dropPoint3Pass_spot [i].SetActive (false);
		}
		Time.timeScale = 1f;
	}
	//decrease health bar/ slider => decreasing the health bar will take time, meaning to load the slider.
	void decreaseHealthBar(){
		timeRemaining--;				
		// Slider runs from 100 to 0 in steps of 20, using a 5-second scale. Starting at
		// timeRemaining 3, calls give 2 = 40, 1 = 20 and 0 = 0, so about 2 seconds after parking.
		percent = Mathf.Round ((timeRemaining / 5) * 100);
		timeSlider.value = percent;
	}

	//wiat to load next level
	IEnumerator LevelComplete(float time){
		yield return new WaitForSeconds (time);
		PlayerPrefs.SetString ("GameOver", "LevelComplete");
		// Passes the remaining level time to the next scene through a static field.
		TimerPerLevel.time_remaining = time_counter.time;
		Application.LoadLevel ("GameOverScene");
	}
	// wait to switch for next parking position to another spot after slider has reached at the end (100%)
	IEnumerator Switch_On_Next_Parking(){
		// Gives the boarding or leaving animation time to play before the bus is released and the
		// view returns to the main camera.
		yield return new WaitForSeconds (3.8f);
		LevelStatus.isFrontColliderTriggered = false;
		LevelStatus.isRearColliderTriggered = false;
		LevelStatus.isPickPoint = false;
		LevelStatus.isDropPoint = false;
		picDropCamera.SetActive (false);
		GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera> ().enabled = true;
		GameObject.FindGameObjectWithTag ("Player").GetComponentInParent<Rigidbody> ().isKinematic = false;
		parking_spots[current_spot_number].SetActive(false);
		current_spot_number = current_spot_number + 1;
		// Past the last spot no new spot is shown. The bounds check stops an index error after the
		// final stop.
		if (current_spot_number<parking_spots.Length && parking_spots [current_spot_number] != null) {
			parking_spots[current_spot_number].SetActive(true);
		}
		//pick point 1
		if (pickPassanger_counter == 1) {
			for (int i = 0; i < pickPoint2Pass_spot.Length; i++) {
				pickPoint2Pass_spot [i].SetActive (true);
				pickPoint2Pass_spot [i].GetComponent<PathFinding> ().enabled = false;
				pickPoint2Pass_spot [i].GetComponent<Animation> ().CrossFade ("Idle_Combat_Base");
				pickPoint2Pass_spot [i].GetComponent<Rigidbody> ().isKinematic = true;
			}
		}
		//pick point 2
		if (pickPassanger_counter == 2) {
			for (int i = 0; i < pickPoint3Pass_spot.Length; i++) {
				pickPoint3Pass_spot [i].SetActive (true);
				pickPoint3Pass_spot [i].GetComponent<PathFinding> ().enabled = false;
				pickPoint3Pass_spot [i].GetComponent<Animation> ().CrossFade ("Idle_Combat_Base");
				pickPoint3Pass_spot [i].GetComponent<Rigidbody> ().isKinematic = true;
			}
		}
		//drop point 1
		if (dropPassanger_counter == 1) {
			Debug.Log ("dropPassangersCounter " + dropPassanger_counter);
			for (int i = 0; i < dropPoint1Pass_spot.Length; i++) {
				dropPoint1Pass_spot [i].SetActive (false);
			}
		}
		//drop point 2
		if (dropPassanger_counter == 2) {
			Debug.Log ("dropPassangersCounter " + dropPassanger_counter);
			for (int i = 0; i < dropPoint2Pass_spot.Length; i++) {
				dropPoint2Pass_spot [i].SetActive (false);
			}
		}
		//drop point 3
		if (dropPassanger_counter == 3) {
			Debug.Log ("dropPassangersCounter " + dropPassanger_counter);
			for (int i = 0; i < dropPoint3Pass_spot.Length; i++) {
				dropPoint3Pass_spot [i].SetActive (false);
			}
		}
	}
	// Update is called once per fixed update
	void FixedUpdate(){
		// Both bumper triggers must be inside the spot to start loading. isSliderLoading keeps
		// this from starting a second countdown while one runs.
		if (LevelStatus.isFrontColliderTriggered && LevelStatus.isRearColliderTriggered && !isSliderLoading) {
			if (PlayerPrefs.GetInt ("LevelID") == levelno && LevelStatus.isPickPoint == true && myObjectives.objectiveSeq [myObjectives.objectiveDone].Equals ("Pick")) {//pick points objectives
				Debug.Log ("i am in pick fixed update"); 
				isSliderLoading = true;
				timeSlider.gameObject.SetActive (true);
				timeRemaining = 3;
				// The first tick comes almost at once, so the slider drops to 40 right away.
				InvokeRepeating ("decreaseHealthBar", 0.01f, 1f);
			} 
			if (PlayerPrefs.GetInt ("LevelID") == levelno && LevelStatus.isDropPoint == true && myObjectives.objectiveSeq [myObjectives.objectiveDone].Equals ("Drop")) {//drop points objectives
				Debug.Log ("i am in Drop fixed update");
				isSliderLoading = true;
				timeSlider.gameObject.SetActive (true);
				timeRemaining = 3;
				InvokeRepeating ("decreaseHealthBar", 0.01f, 1f);
			}
		}
		// Leaving the spot with either end cancels the countdown and refills the slider, so
		// loading starts over on return.
		if (!LevelStatus.isFrontColliderTriggered || !LevelStatus.isRearColliderTriggered) {
			isSliderLoading = false;
			timeSlider.gameObject.SetActive (false);
			CancelInvoke ("decreaseHealthBar");
			timeSlider.value = 100;
		}
	}

	// Update is called every frame
	void Update () {
		if (myObjectives.isAllObjectivesDone) {
			Debug.Log ("All objectives done");
			StartCoroutine (LevelComplete (3.5f));
		}

		//Pick points objectives
		if (PlayerPrefs.GetInt ("LevelID") == levelno && timeSlider.value==0 && LevelStatus.isPickPoint == true && myObjectives.objectiveSeq [myObjectives.objectiveDone].Equals ("Pick")) {
			Debug.Log ("I am in Parking now");
			LevelStatus.isPickPoint = false;
			picDropCamera.SetActive (true);
			GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera> ().enabled = false;
			CancelInvoke ("decreaseHealthBar");
			pickPassanger_counter++;
			// Freezes the bus while passengers walk.
			GameObject.FindGameObjectWithTag ("Player").GetComponentInParent<Rigidbody> ().isKinematic = true;
			//pick points 1
			if (pickPassanger_counter == 1) {
				pickPassanger_counter=1;
				Debug.Log ("pickPassangersCounter " + pickPassanger_counter);
				for (int i = 0; i < pickPoint1Pass_spot.Length; i++) {
					pickPoint1Pass_spot [i].GetComponent<PathFinding> ().enabled = true;
					pickPoint1Pass_spot [i].GetComponent<Animation> ().CrossFade ("Move_Walk225");
					pickPoint1Pass_spot [i].GetComponent<Rigidbody> ().isKinematic = false;
				}
			}
			//pick points 2
			if (pickPassanger_counter == 2) {
				pickPassanger_counter=2;
				Debug.Log ("pickPassangersCounter " + pickPassanger_counter);
				for (int i = 0; i < pickPoint2Pass_spot.Length; i++) {
					pickPoint2Pass_spot [i].GetComponent<PathFinding> ().enabled = true;
					pickPoint2Pass_spot [i].GetComponent<Animation> ().CrossFade ("Move_Walk225");
					pickPoint2Pass_spot [i].GetComponent<Rigidbody> ().isKinematic = false;
				}
			}
			//pick points 3
			if (pickPassanger_counter == 3) {
				pickPassanger_counter=3;
				Debug.Log ("pickPassangersCounter " + pickPassanger_counter);
				for (int i = 0; i < pickPoint3Pass_spot.Length; i++) {
					pickPoint3Pass_spot [i].GetComponent<PathFinding> ().enabled = true;
					pickPoint3Pass_spot [i].GetComponent<Animation> ().CrossFade ("Move_Walk225");
					pickPoint3Pass_spot [i].GetComponent<Rigidbody> ().isKinematic = false;
				}
			}
			// These indices stop at the last element, while objectiveDone always advances.
			if (myObjectives.parkingObjectiveDone < myObjectives.parkingPointArray.Length-1) {
				myObjectives.parkingObjectiveDone += 1;
			}
			if (myObjectives.arrowDirectionDone < myObjectives.arrowDirection.Length-1) {
				myObjectives.arrowDirectionDone += 1;
			}				
			myObjectives.objectiveDone += 1;
			StartCoroutine ("Switch_On_Next_Parking");
		} 
		//Drop points objectives
		if (PlayerPrefs.GetInt ("LevelID") == levelno && timeSlider.value==0 && LevelStatus.isDropPoint == true && myObjectives.objectiveSeq [myObjectives.objectiveDone].Equals ("Drop")) {
			Debug.Log ("I am in Parking now");
			LevelStatus.isDropPoint = false;
			picDropCamera.SetActive (true);
			GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera> ().enabled = false;
			CancelInvoke ("decreaseHealthBar");
			dropPassanger_counter++;
			GameObject.FindGameObjectWithTag ("Player").GetComponentInParent<Rigidbody> ().isKinematic = true;
			//drop points 1
			if (dropPassanger_counter == 1) {
				dropPassanger_counter=1;
				Debug.Log ("dropPassangersCounter " + dropPassanger_counter);
				for (int i = 0; i < dropPoint1Pass_spot.Length; i++) {
					dropPoint1Pass_spot [i].SetActive (true);
					// Drop passengers are moved to the spawn points by index, so
					// drop_passanger_instentiate needs at least as many entries as the largest
					// drop group.
					dropPoint1Pass_spot[i].transform.position = drop_passanger_instentiate [i].transform.position;
					dropPoint1Pass_spot [i].GetComponent<PathFinding> ().enabled = true;
					dropPoint1Pass_spot [i].GetComponent<Animation> ().CrossFade ("Move_Walk225");
				}
			}
			//drop points 2
			if (dropPassanger_counter == 2) {
				dropPassanger_counter=2;
				Debug.Log ("dropPassangersCounter " + dropPassanger_counter);
				for (int i = 0; i < dropPoint2Pass_spot.Length; i++) {
					dropPoint2Pass_spot [i].SetActive (true);
					dropPoint2Pass_spot[i].transform.position = drop_passanger_instentiate [i].transform.position;
					dropPoint2Pass_spot [i].GetComponent<PathFinding> ().enabled = true;
					dropPoint2Pass_spot [i].GetComponent<Animation> ().CrossFade ("Move_Walk225");
				}
			}
			//drop points 3
			if (dropPassanger_counter == 3) {
				dropPassanger_counter=3;
				Debug.Log ("dropPassangersCounter " + dropPassanger_counter);
				for (int i = 0; i < dropPoint3Pass_spot.Length; i++) {
					dropPoint3Pass_spot [i].SetActive (true);
					dropPoint3Pass_spot[i].transform.position = drop_passanger_instentiate [i].transform.position;
					dropPoint3Pass_spot [i].GetComponent<PathFinding> ().enabled = true;
					dropPoint3Pass_spot [i].GetComponent<Animation> ().CrossFade ("Move_Walk225");
				}
			}
			if (myObjectives.parkingObjectiveDone < myObjectives.parkingPointArray.Length-1) {
				myObjectives.parkingObjectiveDone += 1;
			}
			if (myObjectives.arrowDirectionDone < myObjectives.arrowDirection.Length-1) {
				myObjectives.arrowDirectionDone += 1;
			}				
			myObjectives.objectiveDone += 1;
			StartCoroutine ("Switch_On_Next_Parking");
		} 
	}
}
