using UnityEngine;

public class Objectives2 : MonoBehaviour {
	public GameObject[] parking_array; // the level's stops in order
	public GameObject[] pickPoint1Pass_array; //passangers waiting at pick point 1
	public GameObject[] pickPoint2Pass_array;
	public GameObject[] pickPoint3Pass_array;
	public GameObject[] dropPoint1Pass_array; //passangers leaving at drop point 1
	public GameObject[] dropPoint2Pass_array;
	public GameObject[] dropPoint3Pass_array;
	public string[] objectiveSeq; // "Pick" or "Drop", one per stop in order
	public int objectiveDone;
	public GameObject[] parkingPointArray;
	public GameObject[] arrowDirection;
	public int parkingObjectiveDone;
	public int arrowDirectionDone;

	// True once every stop of objectiveSeq is done.
	public bool isAllObjectivesDone {
		get { return objectiveDone >= objectiveSeq.Length; }
	}
}
