using UnityEngine;

public class PathFinding : MonoBehaviour {
	public Transform target; // the bus for a pick passanger, a place off the road for a drop passanger
	public float speed = 1.5f;

	// Walks while enabled. A passanger who reaches the bus (tagged "Player") has boarded and is hidden.
	void Update () {
		transform.position = Vector3.MoveTowards (transform.position, target.position, speed * Time.deltaTime);
		if (target.gameObject.tag == "Player" && Vector3.Distance (transform.position, target.position) < 0.1f) {
			gameObject.SetActive (false);
		}
	}
}
