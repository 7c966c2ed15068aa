using UnityEngine;

public class LevelStatus : MonoBehaviour {
	// Static, so GameplayController2 reads where the bus stands without knowing the stop.
	public static bool isFrontColliderTriggered;
	public static bool isRearColliderTriggered;
	public static bool isPickPoint;
	public static bool isDropPoint;
	public bool pickPoint; // true = this stop is a pick point, false = a drop point

	// Sits on each stop's trigger. The bus carries one collider named "FrontCollider" and one
	// named "RearCollider".
	void OnTriggerEnter (Collider other) {
		if (other.gameObject.name == "FrontCollider") {
			isFrontColliderTriggered = true;
		}
		if (other.gameObject.name == "RearCollider") {
			isRearColliderTriggered = true;
		}
		isPickPoint = pickPoint;
		isDropPoint = !pickPoint;
	}
	void OnTriggerExit (Collider other) {
		if (other.gameObject.name == "FrontCollider") {
			isFrontColliderTriggered = false;
		}
		if (other.gameObject.name == "RearCollider") {
			isRearColliderTriggered = false;
		}
	}
}
