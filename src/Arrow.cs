/*
 * Each frame, while any object named P1 to P7 exists, turns this object to face the first object
 * tagged parking.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
	private Transform objectToLookAt;
	void Start () {
	}
	void Update () {	
		if(GameObject.Find ("P1") || GameObject.Find ("P2") || GameObject.Find ("P3") || GameObject.Find ("P4") || GameObject.Find ("P5") || GameObject.Find ("P6") || GameObject.Find ("P7")) {
			objectToLookAt = GameObject.FindGameObjectWithTag ("parking").transform;
			transform.LookAt(objectToLookAt);
		}
	}
}
